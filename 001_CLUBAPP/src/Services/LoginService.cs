using CLUBAPP.DbModels;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using Newtonsoft.Json;
using System.Net;
using System.Net.Http;
using System.Text;

namespace CLUBAPP.Services
{
    /// <summary>
    /// Sign-in calls to the club's server: each is one POST to {GlobalSetting.HostId}/api/login/{method}
    /// with its arguments as a JSON object keyed by parameter name. Status "0" means success.
    /// </summary>
    public static class LoginService
    {
        static readonly CookieContainer cookies = new CookieContainer();
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = cookies });

        /// <summary>
        /// On success, stores the session cookies the server sets (the login cookie "chs.rm.mod" among them) for
        /// the device-login check and the web pages. A failed request gives null.
        /// </summary>
        public static async Task<LoginResponse> Login(string userid, string pwd)
        {
            var uri = new Uri($"{GlobalSetting.HostId}/api/login/{nameof(Login)}");
            try
            {
                using var response = await client.PostAsync(uri, new StringContent(JsonConvert.SerializeObject(new { userid, pwd }), Encoding.UTF8, "application/json"));
                if (!response.IsSuccessStatusCode)
                    return null;
                var result = JsonConvert.DeserializeObject<LoginResponse>(await response.Content.ReadAsStringAsync());
                if (result?.status == "0")
                    App.AccountDb.SaveUserCookie(cookies.GetCookies(uri).Select(c => new UserCookie { Uri = GlobalSetting.HostId, key = c.Name, Value = c.Value, Path = c.Path, Domain = c.Domain }).ToList());
                return result;
            }
            catch (HttpRequestException)
            {
                return null;
            }
        }

        /// <summary>
        /// Checks the member code, e-mail and mobile number together and has the server issue an OTP.
        /// </summary>
        public static Task<ForgotPassResponse> ForgotPasswordService(string mcode, string email, string mobile) => ClubService.Post<ForgotPassResponse>(nameof(ForgotPasswordService), new { mcode, email, mobile }, "login");

        public static Task<ForgotPassResponse> ApiForgotChangePassword(string userid, string otp, string newpass) => ClubService.Post<ForgotPassResponse>(nameof(ApiForgotChangePassword), new { userid, otp, newpass }, "login");

        public static Task<ForgotPassResponse> ApiChangePassword(string userid, string oldpass, string newpass) => ClubService.Post<ForgotPassResponse>(nameof(ApiChangePassword), new { userid, oldpass, newpass }, "login");
    }

    /// <summary>
    /// Mobile-number sign-in: the server sends an OTP to the member registered with that number.
    /// </summary>
    public static class LoginServiceOtp
    {
        public static Task<MobileOtpResponse> GetLoginOtpService(string mobile) => ClubService.Post<MobileOtpResponse>(nameof(GetLoginOtpService), new { mobile }, "login");
    }
}

namespace CLUBAPP.Models
{
    /// <summary>
    /// The server's answer to LoginService.Login, with the fields the login view models read.
    /// </summary>
    public class LoginResponse
    {
        public string status { get; set; }
        public string Userid { get; set; }
        public string UserName { get; set; }
        public string Cellno { get; set; }
        public string Email { get; set; }
        public string CurentStatus { get; set; }
        public string ProfileImage { get; set; }
        public string MCode { get; set; }
        public string CardCode { get; set; }
        public string Relation { get; set; }
    }
}
