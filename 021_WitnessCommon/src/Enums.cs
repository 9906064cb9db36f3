/*
 * Enumerations for user roles, gender and the outcomes of deleting, updating and inserting a user.
 */
namespace Witness.Common
{
    /// <summary>The roles, each under every name the clients use for it.</summary>
    public enum UserType
    {
        ReadOnlyUser = 0,
        /// <summary>
        /// Aliases share a value, so GeneralUser equals ReadOnlyUser, and formatting a value with
        /// several names may give any one of them.
        /// </summary>
        GeneralUser = ReadOnlyUser,
        Operator = 1,
        SuperUser = 2,
        Admin = SuperUser,
        Administrator = SuperUser,
        DefaultAdmin = 3,
        SystemAdministrator = DefaultAdmin
    }

    public enum Gender
    {
        Male,
        Female
    }

    public enum UserDeleteResult
    {
        Success,
        Failure,
        Locked
    }

    public enum UpdateUserResult
    {
        Success,
        Ok = Success,
        UserNameDupplicate,
        NotFound
    }

    public enum InsertUserResult
    {
        Ok,
        UserNameDupplicate
    }
}
