/*
 * Adds no members; the type itself is what distinguishes this WizardPageAction.
 */
using Syvevia.Elm.Entities;

namespace Syvevia.Elm.Entities.Actions
{
    class CheckFeedbackAction : WizardPageAction
    {

        public CheckFeedbackAction()
            : base()
        {
        }
    }
}
