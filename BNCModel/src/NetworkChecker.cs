/*
 * Picks the simulated or real network-check helper once, at construction, from IsSimulatorModeOn.
 * BNCModelInitialization must be constructed first, or reading its settings throws.
 */
using BNCModel.Interfaces;
using BNCModel.Simulator;

namespace BNCModel
{
    /// <summary>
    /// Handles Interface checker and returns necessary information
    /// </summary>
    public class NetworkChecker
    {
        public INetworkChecker NetworkCheckHelper;

        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkChecker()
        {
            if (BNCModelInitialization.GlobalSettingsProvider.IsSimulatorModeOn)
            {
                NetworkCheckHelper = new NetworkCheckSimulatorHelper();
            }
            else
            {
                NetworkCheckHelper = new NetworkCheckHelper();
            }
        }
    }
}
