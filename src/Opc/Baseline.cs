/*
 * One baseline entry returned by the baseline listing: id, name, type.
 */
using System.Text.Json.Serialization;

namespace CymeRel.Opc {
    class Baseline {
        public int ID { get; set; } = default;
        public string Name { get; set; } = string.Empty;
        public string Type { get; set; } = string.Empty;
    }
}
