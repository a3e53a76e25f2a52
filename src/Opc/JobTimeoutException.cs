/*
 * Marker exception reported when an export job never reports completion.
 */
using System;

namespace CymeRel.Opc {
    class JobTimeoutException : Exception {
        public JobTimeoutException() {}
    }
}
