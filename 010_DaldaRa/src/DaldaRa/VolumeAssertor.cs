namespace DaldaRa
{
    /// <summary>
    /// Keeps a player's device at the player's volume: the volume is asserted again whenever playback starts, since a
    /// device may have been made anew since it was last set.
    /// </summary>
    internal class VolumeAssertor
    {
        readonly Player player;

        public VolumeAssertor(Player player)
        {
            this.player = player;
        }

        public float GetDeviceVolume()
        {
            return player.Volume;
        }

        public void StatusChanged()
        {
            if (player.Status == AudioUnitStatus.Playing)
                player.DeviceVolumeUpdated(GetDeviceVolume());
        }
    }
}
