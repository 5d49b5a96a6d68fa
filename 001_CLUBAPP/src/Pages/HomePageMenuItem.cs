namespace CLUBAPP.Pages
{
    /// <summary>
    /// One entry of the master-detail home menu (HomePageMaster); choosing it opens a new
    /// TargetType page, except "Logout", which HomePage handles itself.
    /// </summary>
    public class HomePageMenuItem
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Icon { get; set; }
        public Type TargetType { get; set; }
    }
}
