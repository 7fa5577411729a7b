// Stands in for the maker's build-system info: the build tag and bundle version of this build.
namespace Zenmetor.UnityBuildSystem
{
	public static class BuildInfo
	{
		public static string buildTag = "standin";
		public static string bundleVersion = AJavaTools.GameInfo.GetVersionName();
	}
}
