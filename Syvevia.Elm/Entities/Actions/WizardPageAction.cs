namespace Syvevia.Elm.Entities.Actions
{
    /// <summary>
    /// What a wizard page hands back to its process when it closes; the processes tell the
    /// actions apart by their type.
    /// </summary>
    public abstract class WizardPageAction
    {

        protected WizardPageAction()
        {
        }
    }
}
