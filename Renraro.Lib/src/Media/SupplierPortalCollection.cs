namespace Renraro.Media
{
    public class SupplierPortalCollection : ImageCollectingBase
    {

        /// <summary>
        /// Each member name is also the resource name looked up, for example
        /// "Renraro.Media._Resources.SupplierPortalCollection.User.&lt;ext&gt;". Renaming a member
        /// requires renaming its resource.
        /// </summary>
        public enum ImageName
        {
            Organizations,
            Organization,
            Organization_Inactive,
            Users,
            User,
            User_Inactive,
            UserCreated,
            UserMailPending,
            UserMailSent,
            UserActivated
        }

        static SupplierPortalCollection instance;

        SupplierPortalCollection()
            : base(System.Enum.GetNames(typeof(ImageName)))
        {
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static SupplierPortalCollection Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SupplierPortalCollection();
                }

                return instance;
            }
        }
    }
}
