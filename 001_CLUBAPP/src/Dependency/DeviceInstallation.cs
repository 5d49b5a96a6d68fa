/*
 * Plain property holders with no logic: one carries a platform, handle and tag array, the other an
 * installation id and platform.
 */
namespace CLUBAPP.Dependency
{
    public class DeviceRegistration
    {
        public string Platform { get; set; }
        public string Handle { get; set; }
        public string[] Tags { get; set; }
    }

    public class DeviceInstallation
    {
        public string installationId { get; set; }
        public string platform { get; set; }
    }
}
