namespace CLUBAPP.Helpers
{
    public static class GlobalSetting
    {
        /// <summary>
        /// The club server's base address, without a trailing slash: the environment variable
        /// CLUBAPP_HOST, else the server on this machine.
        /// </summary>
        public static string HostId
        {
            get
            {
                string host = Environment.GetEnvironmentVariable("CLUBAPP_HOST");
                return (string.IsNullOrEmpty(host) ? "http://127.0.0.1:5080" : host).TrimEnd('/');
            }
        }

        public static string CLUBNAME => "Harbor Members Association";
    }
}
