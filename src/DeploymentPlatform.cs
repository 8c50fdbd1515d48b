/// <summary>
/// The store a build is made for. PlatformChecker looks for a Resources text file named after each
/// lower-cased value and the last one found wins, so Other, the fallback, comes first.
/// </summary>
public enum DeploymentPlatform
{
	Other,
	GooglePlay
}
