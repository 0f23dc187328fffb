/*
 * User control holding Back and Next buttons: it relays their clicks as BackClick and NextClick
 * events with the panel as sender and exposes each button's icon, caption and enabled state as
 * properties. Assigning null or empty to an icon or caption restores the default, which equals the
 * value the designer sets, so a caller can undo a customisation with an empty string.
 */
using System;
using System.Windows.Forms;
using log4net;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Properties;

namespace Syvevia.Elm.UserControls
{
    public partial class NavigationPanel : UserControl
    {
        #region Constants
        
        /// <summary>
        /// Defaults the setters fall back to; they match the designer values, so a reset gives the
        /// initial look.
        /// </summary>
        private const string defaultBitmapBack = "nav_left.ico";
        private const string defaultBitmapNext = "nav_right.ico";
        private const string defaultTextBack = "Zurück";
        private const string defaultTextNext = "Vorwärts";


        #endregion

        #region Events

        public event EventHandler<EventArgs> BackClick;
        public event EventHandler<EventArgs> NextClick;

        #endregion

        #region Custom Code

        public NavigationPanel() 
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Raised only when a handler is attached; otherwise the click has no effect.
        /// </summary>
        private void cmdBack_Click(object sender, EventArgs e)
        {
            if (BackClick != null)
            {
                BackClick(this, e);
            }
        }

        private void cmdNext_Click(object sender, EventArgs e)
        {
            if (NextClick != null)
            {
                NextClick(this, e);
            }
        }

        public string BackBitmapFile
        {
            get { return cmdBack.BitmapFile; }
            set 
            {
                if (String.IsNullOrEmpty(value))
                {
                    cmdBack.BitmapFile = defaultBitmapBack;
                }
                else
                {
                    cmdBack.BitmapFile = value;
                }
            }
        }

        public string NextBitmapFile
        {
            get { return cmdNext.BitmapFile; }
            set 
            {
                // Assigning "" or null sets the icon back to nav_right.ico; the getter then
                // returns that default, not the empty value.
                if (String.IsNullOrEmpty(value))
                {
                    cmdNext.BitmapFile = defaultBitmapNext;
                }
                else
                {
                    cmdNext.BitmapFile = value;
                }
            }
        }
        

        public string BackText
        {
            get { return cmdBack.Text; }
            set 
            {
                if (String.IsNullOrEmpty(value))
                {
                    cmdBack.Text = defaultTextBack;
                }
                else
                {
                    cmdBack.Text = value;
                } 
            }
        }

        public string NextText
        {
            get { return cmdNext.Text; }
            set 
            {
                if (String.IsNullOrEmpty(value))
                {
                    cmdNext.Text = defaultTextNext;
                }
                else
                {
                    cmdNext.Text = value;
                }
            }
        }

        /// <summary>
        /// Passed straight through to the buttons, with no default handling.
        /// </summary>
        public bool BackEnabled
        {
            get { return cmdBack.Enabled; }
            set { cmdBack.Enabled = value; }
        }

        public bool NextEnabled
        {
            get { return cmdNext.Enabled; }
            set { cmdNext.Enabled = value; }
        }

        /// <summary>
        /// Exposed only as IButtonControl, the type a form's AcceptButton and CancelButton
        /// properties take.
        /// </summary>
        public IButtonControl BackButton
        {
            get
            {
                return cmdBack;
            }
        }

        public IButtonControl NextButton
        {
            get
            {
                return cmdNext;
            }
        }
    }
}
