using System.Resources;

namespace C1.Win.SplitContainer.Localization
{
	/// <summary>
	/// The localized texts of the library, read from Strings.resx in the current UI culture.
	/// </summary>
	internal static class Strings
	{
		private static readonly ResourceManager resources = new ResourceManager("C1.Win.SplitContainer.Localization.Strings", typeof(Strings).Assembly);

		internal static string CloseButtonToolTip
		{
			get { return resources.GetString("CloseButtonToolTip"); }
		}

		internal static string Expand
		{
			get { return resources.GetString("Expand"); }
		}

		internal static string Minimize
		{
			get { return resources.GetString("Minimize"); }
		}
	}
}
