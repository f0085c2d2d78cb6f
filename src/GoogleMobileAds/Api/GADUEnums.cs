namespace GoogleMobileAds.Api
{
  /// <summary>
  /// Represents the different sources from which age and gender information is sent to ads. Setting
  /// TagForChildDirectedTreatment to true may prevent ads from sending age and gender information.
  /// </summary>
  /// <remarks>
  /// Not all exchanges, mediation adapters, or ad networks support
  /// TagForChildDirectTreatment. Verify their policies before relying on this feature.
  /// </remarks>
  public enum Gender
  {
    /// <summary>Represents the source of age and gender information is not specified, or is unknown.</summary>
    Unknown,

    /// <summary>Represents the source of age and gender information is from a male.</summary>
    Male,

    /// <summary>Represents the source of age and gender information is from a female.</summary>
    Female,
  }

  /// <summary>
  /// Native ad type.
  /// </summary>
  public enum NativeAdType
  {
    /// <summary>
    /// Custom native ads rendered by the app.
    /// </summary>
    CustomTemplate
  };
}
