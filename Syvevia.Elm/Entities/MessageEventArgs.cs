using System;
using DIAS.NetworkClient;

namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// A message a wizard page wants the hosting window to show; without an icon the window uses
    /// the one of the message kind.
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        public string Message { get; set; }

        public IconSet Icon { get; set; }
    }
}
