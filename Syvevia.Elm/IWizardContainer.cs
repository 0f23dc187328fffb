/*
 * Contract for the host of wizard pages: pages are added and removed, closing can be blocked, and
 * information or attention messages are shown with or without an IconSet.
 */
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using DIAS.NetworkClient;

namespace Syvevia.Elm
{
    public interface IWizardContainer
    {
        void AddWizardPage( IWizardPage page );

        void RemoveWizardPage( IWizardPage page );

        bool DisableClosing { get; set; }

        bool PageClosed { get; set; }

        void ShowInformationMessage(string message);
        void ShowInformationMessage(IconSet icon, string message);
        void ShowAttentionMessage(string message);
        void ShowAttentionMessage(IconSet icon, string message);
        /// <summary>
        /// XML info comes from a TransmissionDocument or an ArchiveEntry; ClearXmlInfo resets it.
        /// </summary>
        void ClearXmlInfo();
        void UpdateXmlInfo(TransmissionDocument xml);
        void UpdateXmlInfo(ArchiveEntry entry);
    }
}
