/*
 * A checkpoint that is running: it receives what the three services get from the network.
 */
using BELVORO.Data.Enums;
using BELVORO.Data.Model;
using CyneRa.AwnCore.Interfaces;

namespace BELVORO.Data.Interfaces
{
    public interface ICheckpointHandler
    {
        Checkpoint CurrentCheckpoint { get; }
        CheckpointResult? Result { get; }

        void HandlePrimaryReceive(IAwnSend awnSend);
        void HandleSecondaryReceive(IAwnSend awnSend);
        void HandleNotificationReceive(IAwnSend awnSend);
    }
}
