using System.Text.Json.Serialization;

namespace CymeRel.Veldalin
{
    /// <summary>
    /// Relevant properties for the status of the project import
    /// </summary>
    public class ProjectSummary
    {
        /// <summary>
        /// Both dates are nullable, since the converter maps missing or bad values to null.
        /// </summary>
        [JsonPropertyName("data_date")]
        [JsonConverter(typeof(DateTimeOffsetJsonConverter))]
        public DateTimeOffset? DataDate { get; set; }

        [JsonPropertyName("uploaded_at")]
        [JsonConverter(typeof(DateTimeOffsetJsonConverter))]
        public DateTimeOffset? UploadedAt { get; set; }
    }
}
