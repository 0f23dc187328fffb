namespace Syvevia.Elm.Pages
{
    /// <summary>
    /// Asks the question in its message: Next answers yes, Back answers no.
    /// </summary>
    internal class PageMessageBoxQuestion : PageMessageBoxNextOnly
    {
        public PageMessageBoxQuestion()
        {
            this.BackEnabled = true;
            this.BackBitmapFile = "delete.ico";
            this.BackText = "Nein";
            this.Name = "PageMessageBoxQuestion";
            this.NextBitmapFile = "ok.ico";
            this.NextText = "Ja";
            this.Title = "Bestätigung";
            this.TitleBitmapFile = "attention.ico";
        }
    }
}
