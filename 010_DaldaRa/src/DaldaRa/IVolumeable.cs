/*
 * Declares a read-write Volume and a read-write DbfsAttenuationVolume, both floats.
 */
namespace DaldaRa
{
    public interface IVolumeable
    {
        float Volume
        {
            get;
            set;
        }

        float DbfsAttenuationVolume
        {
            get;
            set;
        }
    }
}
