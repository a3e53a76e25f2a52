/*
 * Marker exception reported when downloading an export job's file fails.
 */
using System;

namespace CymeRel.Opc {
    class DownloadFailedException : Exception {
        public DownloadFailedException() {}
    }
}
