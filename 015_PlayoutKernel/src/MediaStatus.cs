/*
 * Outcomes of checking a media item: Ok, files that are missing, unreachable or disallowed, bad
 * formats, a transfer in progress, and player-load failures. Each alias below shares its pair's
 * number, so the two names compare equal.
 */
namespace Playout.Kernel
{
    public enum MediaStatus
    {
        /// <summary>
        /// Ok is zero, so a MediaStatus field that has never been set reads as Ok.
        /// </summary>
        Ok=0,
        FileNotFound,
        UnableToReachMedia,
        OverNetworkDisabled,
        FormatIsCorrupt,
        SampleRateNotAllowed,
        BitsPerSampleNotAllowed,
        RecievingFromRemoteSystem,
        UnableToLoadMediaOnPlayer,
        MediaLengthMismatch,
        // The same states under the names the program's rows use.
        CorruptBitsPerSample = BitsPerSampleNotAllowed,
        CorruptFormat = FormatIsCorrupt,
        CorruptSampleRate = SampleRateNotAllowed,
        NetworkShareMode = OverNetworkDisabled,
        FileNotFoundOnNetwork = UnableToReachMedia,
        Loading = RecievingFromRemoteSystem,
        PlayerError = UnableToLoadMediaOnPlayer,
        IncompleteData = MediaLengthMismatch
    }
}
