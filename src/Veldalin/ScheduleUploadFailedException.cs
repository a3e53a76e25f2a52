using System;

namespace CymeRel.Veldalin {
    /// <summary>
    /// Raised only to report a rejected schedule upload.
    /// </summary>
    class ScheduleUploadFailedException : Exception {
        public ScheduleUploadFailedException() {}
    }
}
