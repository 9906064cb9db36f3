/*
 * Which system of a pair this is, and which kind of user, admin or ordinary.
 */
namespace Playout.Kernel
{
    public enum SystemType
    {
        Master,
        Slave
    }

    public enum UserType
    {
        Admin,
        User        
    }
}
