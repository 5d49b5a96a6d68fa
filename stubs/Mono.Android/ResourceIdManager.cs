// Stand-in for Android.Runtime.ResourceIdManager of the Android platform (Mono.Android), which can't
// be had here. On a device it copies the app's resource ids into the generated Resource classes; here
// there are no Android resources, so there is nothing to copy.
namespace Android.Runtime;

public static class ResourceIdManager
{
    public static void UpdateIdValues()
    {
    }
}
