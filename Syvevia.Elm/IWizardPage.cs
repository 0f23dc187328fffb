/*
 * Contract for one wizard page: it exposes its Control, title and back and next button texts,
 * bitmap files and enabled flags, and can hide navigation. Button presses reach the page through
 * two methods, and the page reports messages and info changes through three events.
 */
using System;
using System.Windows.Forms;
using Syvevia.Elm.Entities;

namespace Syvevia.Elm
{
    public interface IWizardPage
    {
        string Title
        {
            get;
            set;
        }

        string TitleBitmapFile
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only, unlike the settable text, bitmap and flag properties.
        /// </summary>
        Control Control
        {
            get;
        }

        string BackBitmapFile
        {
            get;
            set;
        }

        string NextBitmapFile
        {
            get;
            set;
        }

        string BackText
        {
            get;
            set;
        }

        string NextText
        {
            get;
            set;
        }

        bool BackEnabled
        {
            get;
            set;
        }

        bool NextEnabled
        {
            get;
            set;
        }

        bool HideNavigation
        {
            get;
            set;
        }

        void BackNavigationButtonPressed();

        void NextNavigationButtonPressed();

        event EventHandler<MessageEventArgs> DisplayInformationMessage;

        event EventHandler<MessageEventArgs> DisplayAttentionMessage;

        /// <summary>
        /// Plain EventHandler carrying no data, unlike the two message events that pass
        /// MessageEventArgs.
        /// </summary>
        event EventHandler UpdatePageInfo;
    }
}
