/*
 * Default host names; DefaultApiHost replaces an empty ApiHost setting.
 */
namespace CymeRel.Veldalin {
    class VeldalinHosts {
        public const string DefaultLoginHost = "login.veldalin.com";

        public const string DefaultApiHost = "api.veldalin.com";
    }
}
