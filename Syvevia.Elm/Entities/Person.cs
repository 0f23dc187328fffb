namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// A person of the declaration's staff; ProcessByDistributor marks the persons chosen for a
    /// report.
    /// </summary>
    public class Person
    {
        public string EmployeeNumber { get; set; }

        public string LastName { get; set; }

        public string FirstName { get; set; }

        public string Street { get; set; }

        public string City { get; set; }

        public string Canton { get; set; }

        public bool ProcessByDistributor { get; set; }
    }
}
