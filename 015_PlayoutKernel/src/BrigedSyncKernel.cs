using System;

namespace Playout.Kernel
{
    /// <summary>
    /// The kernel the local UI works through: each playlist and transport command runs here and, while a partner
    /// machine is connected, is handed on to the partner's kernel so both keep the same playlists.
    /// </summary>
    public sealed class BrigedSyncKernel : SyncKernel
    {
        internal BrigedSyncKernel()
        {
        }

        bool HasPartner
        {
            get { return RemoteKernel != null && (CurrentMode == SynchronizationMode.Master || CurrentMode == SynchronizationMode.Slave); }
        }

        /// <summary>Hands a command on to the partner; a partner that fails is taken as gone.</summary>
        void OnPartner(Action<SyncKernel> command)
        {
            if (!HasPartner)
                return;
            try
            {
                command(RemoteKernel);
            }
            catch (Exception e)
            {
                Trace.Error("The partner kernel failed a command; going on alone.", e);
                RemoteSystemIsCorrupt();
            }
        }

        public new PlayItem[] InsertPlayItems(int playerIndex, string[] files, int index, SoundPlaybackInfo[] infos)
        {
            PlayItem[] items = base.InsertPlayItems(playerIndex, files, index, infos);
            OnPartner(remote => remote.InsertPlayItems(playerIndex, files, index, infos, items));
            return items;
        }

        public new void ReorderPlayItem(int playerIndex, int oldIndex, int newIndex)
        {
            base.ReorderPlayItem(playerIndex, oldIndex, newIndex);
            OnPartner(remote => remote.ReorderPlayItem(playerIndex, oldIndex, newIndex));
        }

        public new void RemovePlayItems(int playerIndex, int startIndex, int count)
        {
            base.RemovePlayItems(playerIndex, startIndex, count);
            OnPartner(remote => remote.RemovePlayItems(playerIndex, startIndex, count));
        }

        public new void ClearPlaylist(bool closeAplFile)
        {
            base.ClearPlaylist(closeAplFile);
            OnPartner(remote => remote.ClearPlaylist(closeAplFile));
        }

        public new void UpdatePlayInfo(int playerIndex, int itemIndex, SoundPlaybackInfo info)
        {
            base.UpdatePlayInfo(playerIndex, itemIndex, info);
            OnPartner(remote => remote.UpdatePlayInfo(playerIndex, itemIndex, info));
        }

        public new void SetIndexAsCurrent(int playerIndex, int index)
        {
            base.SetIndexAsCurrent(playerIndex, index);
            OnPartner(remote => remote.SetIndexAsCurrent(playerIndex, index));
        }

        public new bool Play(int playerIndex)
        {
            bool result = base.Play(playerIndex);
            OnPartner(remote => remote.Play(playerIndex));
            return result;
        }

        public new bool Pause(int playerIndex)
        {
            bool result = base.Pause(playerIndex);
            OnPartner(remote => remote.Pause(playerIndex));
            return result;
        }

        public new void Stop(int playerIndex)
        {
            base.Stop(playerIndex);
            OnPartner(remote => remote.Stop(playerIndex));
        }

        public new bool Seek(int playerIndex, uint position)
        {
            bool result = base.Seek(playerIndex, position);
            OnPartner(remote => remote.Seek(playerIndex, position));
            return result;
        }

        public new bool Next(int playerIndex)
        {
            bool result = base.Next(playerIndex);
            OnPartner(remote => remote.Next(playerIndex));
            return result;
        }

        public new bool Previous(int playerIndex)
        {
            bool result = base.Previous(playerIndex);
            OnPartner(remote => remote.Previous(playerIndex));
            return result;
        }
    }
}
