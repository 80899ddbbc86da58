/*
 * The running test as the checkpoints see it: the DUT, the customer, the results of every
 * checkpoint, the NETMAN link and the sending paths, and the checkpoint that receives the data.
 */
using BELVORO.Data.Model;
using BELVORO.Data.ViewModel;
using CyneRa.AwnCore.Interfaces;

namespace BELVORO.Data.Interfaces
{
    public interface ITestController
    {
        Dut? Dut { get; }
        CustomerViewModel? Customer { get; }
        ICheckpointHandler? CheckpointHandler { get; set; }
        CheckpointResult? DutIdentificationResult { get; }
        CheckpointResult?[] Results { get; }
        bool ResultsExported { get; set; }
        string ResultsFileName { get; set; }
        string NetmanAddress { get; }
        string NetmanVersion { get; }
        string NetmanDisplayVersion { get; }
        bool NetmanConnected { get; }
        bool NetmanNotificationIsWorking { get; }
        string Target { get; }

        void SendToNetworkOnPrimary(IAwnSend send, bool directed);
        void SendToNetworkOnSecondary(IAwnSend send, bool directed);
        void QueryActiveServices(bool primary);
        void StartReconnect();
    }
}
