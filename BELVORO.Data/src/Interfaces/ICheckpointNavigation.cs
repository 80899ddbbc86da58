/*
 * Which checkpoints the navigation offers, worked out from the results and the test's state; the menu
 * binds to it and follows its changes.
 */
using System.ComponentModel;
using BELVORO.Data.Model;

namespace BELVORO.Data.Interfaces
{
    public interface ICheckpointNavigation : INotifyPropertyChanged
    {
        bool Cp0Enabled { get; }
        bool Cp1Enabled { get; }
        bool Cp2Enabled { get; }
        bool Cp3Enabled { get; }
        bool Cp4Enabled { get; }
        bool Cp5Enabled { get; }
        bool Cp6Enabled { get; }
        bool Cp7Enabled { get; }
        bool Cp8Enabled { get; }
        bool NetmanEnabled { get; }
        bool TotalResultEnabled { get; }

        void Init(CheckpointResult[] resultData);

        void UpdateNavigation(bool isLicensed, bool isBgMode, bool isPlateTester, bool dutConnected, bool hasNetman);
    }
}
