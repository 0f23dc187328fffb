/*
 * Holds three string filter values, each initialised to an empty string rather than null.
 */
namespace Brirelio.Elm.Viewgen.Shared
{
    public class KantonFilterInfo
    {
        private string institutionIDRef = "";
        private string domain = "";
        private string insuranceID = "";


        public string InstitutionIDRef
        {
            get => institutionIDRef;
            set => institutionIDRef = value;
        }


        public string Domain
        {
            get => domain;
            set => domain = value;
        }


        public string InsuranceID
        {
            get => insuranceID;
            set => insuranceID = value;
        }
    }
}
