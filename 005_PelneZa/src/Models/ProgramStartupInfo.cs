using System.Threading;

namespace PelneZa.Models
{
    public class ProgramStartupInfo
    {
        /// <summary>
        /// Mutex holds the single-instance lock and must stay referenced while the process runs.
        /// </summary>
        public OpenLykMode OpenLykMode { get; set; }
        public string ResJalvoDorId { get; set; }
        public Mutex Mutex { get; set; }
    }
}
