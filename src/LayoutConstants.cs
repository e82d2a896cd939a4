/// <summary>
/// Shared layout values for the split container: localized captions, ratio limits and fixed pixel
/// sizes. The static constructor also derives three sizes by passing base values through
/// ScUtil.Scale.
/// </summary>
internal static class LayoutConstants
{
    /// <summary>
    /// These captions are read once, when the class is initialized, so a later change of UI culture
    /// does not update them.
    /// </summary>
    internal static readonly string CloseButtonToolTip = C1.Win.SplitContainer.Localization.Strings.CloseButtonToolTip;
    internal static readonly string ExpandText = C1.Win.SplitContainer.Localization.Strings.Expand;
    internal static readonly string MinimizeText = C1.Win.SplitContainer.Localization.Strings.Minimize;

    /// <summary>
    /// Ratios are percentages on a 0 to 100 scale, with 50 as the default.
    /// </summary>
    internal const double DefaultRatio = 50.0;
    internal const double MinRatio = 0.0;
    internal const double MaxRatio = 100.0;
    internal const double HalfFactor = 0.5;
    internal const int ButtonSize = 11;

    internal const int IconSize = 7;

    internal const int ZeroOffset = 0;
    internal const int UnitStep = 1;
    internal const int ZeroPadding = 0;
    internal const int DefaultMinSize = 40;
    internal const int BaseLargeSize = 100;
    internal const int MaxSize = 200;
    internal const int DefaultGripSize = 21;
    internal const int DefaultBorderSize = 6;

    internal const int SmallGap = 4;
    internal const int BaseMediumSize = 50;
    internal const int BaseSmallSize = 20;
    internal static readonly int ScaledSmallSize;
    internal static readonly int ScaledLargeSize;
    internal static readonly int ScaledMediumSize;

    /// <summary>
    /// Runs before the class is first used, so the scaled fields are set once and stay fixed
    /// afterwards.
    /// </summary>
    static LayoutConstants()
    {
        ScaledSmallSize = C1.Win.SplitContainer.ScUtil.Scale(BaseSmallSize);
        ScaledLargeSize = C1.Win.SplitContainer.ScUtil.Scale(BaseLargeSize);
        ScaledMediumSize = C1.Win.SplitContainer.ScUtil.Scale(BaseMediumSize);
    }
}
