/*
 * Marker exception reported when an API request returns a failure status.
 */
using System;

namespace CymeRel.Opc {
    class RequestFailureException : Exception {
        public RequestFailureException() {}
    }
}
