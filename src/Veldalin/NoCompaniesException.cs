/*
 * Marker exception type that adds no members to Exception.
 */
using System;

namespace CymeRel.Veldalin {
    class NoCompaniesException : Exception {
        public NoCompaniesException() {}
    }
}
