using Syvevia.Elm.Entities;

namespace Syvevia.Elm.Entities.Actions
{
    /// <summary>
    /// Asks for the loaded declaration to be sent, with the options chosen on the options page.
    /// </summary>
    class SendXmlAction : WizardPageAction
    {

        public SendXmlAction()
            : base()
        {
        }

        /// <summary>
        /// Encrypt and save the request files instead of sending them.
        /// </summary>
        public bool SendOffline { get; set; }

        /// <summary>
        /// Mark the declaration as a test case.
        /// </summary>
        public bool SendAsTest { get; set; }

        /// <summary>
        /// Replace an archived offline declaration, which the user picks next.
        /// </summary>
        public bool SendAsReplacemessage { get; set; }
    }
}
