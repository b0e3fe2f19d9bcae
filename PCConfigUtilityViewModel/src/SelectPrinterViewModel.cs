/*
 * Chooses the printer to install and records the chosen printer's name and driver name in global
 * settings. The constructor calls GetOnlinePrinterList on the shared driver installer and then
 * preselects the first entry of BNCDataProvider.PrinterList. Each later selection from the view
 * updates both settings through the PrinterSelected setter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BNCModel;
using System.Timers;
using MvvmFramework;

namespace PCConfigUtilityViewModel
{
    /// <summary>
    /// Selects the printer to install
    /// </summary>
    public class SelectPrinterViewModel
    {
        string _printerSelected;

        readonly BNCModel.BNCDriverInstaller _bncDriverInstaller;
        public SelectPrinterViewModel()
        {
            _bncDriverInstaller = BNCModelInitialization.BncDataProvider.BNCDriverInstaller;
            _bncDriverInstaller.GetOnlinePrinterList();
            GetRequiredDataToLoad();
        }

        void GetRequiredDataToLoad()
        {
            // If the list is null or empty, the selection stays null and neither setting is
            // written.
            if (AvailablePrintersList != null && AvailablePrintersList.Count != 0)
            {
                PrinterSelected = AvailablePrintersList[0];
            }
        }

        #region Expose to view
        /// <summary>
        /// Available printers
        /// </summary>
        public List<string> AvailablePrintersList
        {
            get
            {
                if (BNCDataProvider.PrinterList == null)
                {
                    return null;
                }
                // This returns a new list of the map's keys on every read, so callers can't change
                // the map through it.
                return BNCDataProvider.PrinterList.Keys.ToList();
            }
        }

        /// <summary>
        /// These data is binded to View.
        /// </summary>
        public string PrinterSelected
        {
            get
            {
                return _printerSelected;
            }
            set
            {
                _printerSelected = value;
                // The driver name is looked up with the selected name as the key, so the value set
                // here should come from AvailablePrintersList.
                BNCModelInitialization.GlobalSettingsProvider.InstallDriverName = BNCDataProvider.PrinterList[value];
                BNCModelInitialization.GlobalSettingsProvider.InstallPrinterName = value;
            }
        }

        #endregion
    }
}
