/*
 * Declares the supplier portal's argument error types: one base class extending
 * SupplierPortalBaseException, plus eleven types that each derive directly from it. Each derived
 * type has only a message constructor that forwards to the base. A handler can therefore catch the
 * base to receive every case here, or catch one derived type to receive a single case.
 */
using System;

namespace Renraro.SupplierPortal
{
    /// <summary>
    /// Base for the supplier-portal argument errors below. Only this class accepts an inner
    /// exception; the derived types take a message alone.
    /// </summary>
    public class SupplierPortalArgumentException : SupplierPortalBaseException
    {
        /// <summary>
        /// Every derived type declares only a message constructor, so C# gives none of them a
        /// parameterless one, and this is the only way to throw an argument error with no message.
        /// </summary>
        public SupplierPortalArgumentException()
        {
        }
        public SupplierPortalArgumentException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Wrapping a caught exception means throwing this base type itself, which a catch block
        /// for one of the derived types will not receive.
        /// </summary>
        public SupplierPortalArgumentException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
    /// <summary>
    /// These types carry no data beyond the message. Callers tell the cases apart by type only, so
    /// renaming, merging or re-parenting one changes which catch blocks receive it.
    /// </summary>
    public class UnknownRepositoryException : SupplierPortalArgumentException
    {
        public UnknownRepositoryException(string message)
            : base(message)
        {
        }
    }
    public class InvalidStatusException : SupplierPortalArgumentException
    {
        public InvalidStatusException(string message)
            : base(message)
        {
        }
    }
    public class InvalidSupplierIdException : SupplierPortalArgumentException
	{
        public InvalidSupplierIdException(string message)
            : base(message)
        {
        }
    }
    public class InvalidLinkItemIdException : SupplierPortalArgumentException
    {
        public InvalidLinkItemIdException(string message)
            : base(message)
        {
        }
    }
    public class MissingSupplierIdException : SupplierPortalArgumentException
    {
        public MissingSupplierIdException(string message)
            : base(message)
        {
        }
    }
    public class SupplierPortalMayOnlyUseProductFeatureInSupplierItems : SupplierPortalArgumentException
    {
        public SupplierPortalMayOnlyUseProductFeatureInSupplierItems(string message)
            : base(message)
        {
        }
    }
    public class SupplierPortalMultipleFeaturesInFromClauseNotAllewed : SupplierPortalArgumentException
    {
        public SupplierPortalMultipleFeaturesInFromClauseNotAllewed(string message)
            : base(message)
        {
        }
    }
    public class SupplierPortalCantAccessSupplierItemsFromOtherThanOwnOrganization : SupplierPortalArgumentException
    {
        public SupplierPortalCantAccessSupplierItemsFromOtherThanOwnOrganization(string message)
            : base(message)
        {
        }
    }
    /// <summary>
    /// Its message goes to the base unchanged and may be null, since no constructor here checks it.
    /// </summary>
    public class SupplierPortal_CantInsertUpdateOrDeleteDataInStandardRepository : SupplierPortalArgumentException
    {
        public SupplierPortal_CantInsertUpdateOrDeleteDataInStandardRepository(string message)
            : base(message)
        {
        }
    }
    /// <summary>
    /// Although its name speaks of a user role, it derives from the argument base like the rest, so
    /// any handler for that base receives it too.
    /// </summary>
    public class CurrentUserDoesNothaveRoleToQuerySupplierItems : SupplierPortalArgumentException
    {
        public CurrentUserDoesNothaveRoleToQuerySupplierItems(string message)
            : base(message)
        {
        }
    }
    public class SupplierPortalRootNameMustBeSupplierItemCommand : SupplierPortalArgumentException
    {
        public SupplierPortalRootNameMustBeSupplierItemCommand(string message)
            : base(message)
        {
        }
    }
}
