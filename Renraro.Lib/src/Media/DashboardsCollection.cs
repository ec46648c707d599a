namespace Renraro.Media
{
    public class DashboardsCollection : ImageCollectingBase
    {

        /// <summary>
        /// Each member name is also the resource name looked up, for example
        /// "Renraro.Media._Resources.DashboardsCollection.Reload.&lt;ext&gt;". Renaming a member
        /// requires renaming its resource.
        /// </summary>
        public enum ImageName
        {
            DashboardSection,
            DashboardNewLine,
            DashboardWidget,
            LanguageSelect,
            ArrowLeftSmall,
            ArrowRightSmall,
            ReturnToDashboard,
            Reload
        }

        static DashboardsCollection instance;

        DashboardsCollection()
            : base(System.Enum.GetNames(typeof(ImageName)))
        {
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static DashboardsCollection Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DashboardsCollection();
                }

                return instance;
            }
        }
    }
}
