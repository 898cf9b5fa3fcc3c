using UnityEngine;

/// <summary>
/// Manages client version information.
/// </summary>
public static class ClientVersion {
  #region Exposed

  /// <summary>
  /// Returns the client version string.
  /// </summary>
  /// <returns>The version.</returns>
  public static string GetVersion() {
    Initialize();
    // No separator is added, so the revision text carries its own. "1.2" gives "1.2.[Development]"
    // when no revision file exists.
    return majorMinor + revision;
  }

  /// <summary>
  /// Returns the client version string excluding build revision information.
  /// </summary>
  /// <returns>The major minor.</returns>
  public static string GetMajorMinor() {
    Initialize();
    return majorMinor;
  }

  /// <summary>
  /// Returns the client build revision.
  /// </summary>
  /// <returns>The revision.</returns>
  public static string GetRevision() {
    Initialize();
    return revision;
  }

  /// <summary>
  /// Gets the texture compression format submitted with the client build.
  /// </summary>
  /// <returns>The texture format.</returns>
  public static string GetTextureFormat() {
    Initialize();
    return textureFormat;
  }

  #endregion Exposed

  #region Initialization

  //This will be null until initialized
  private static string majorMinor = null;
  private static string revision;
  private static string textureFormat;

  private static void Initialize() {
    // A null majorMinor marks the files as not yet loaded. Build/version has no null check, so it
    // must exist, while revision and texture format fall back to defaults.
    if(majorMinor == null) {
      TextAsset file = (TextAsset) ResourcesAgent.Load("Build/version");
      // Newlines are stripped so the version reads as a single line.
      majorMinor = file.text.Replace("\n", string.Empty);
      TextAsset revisionFile = (TextAsset)ResourcesAgent.Load("Build/revision");
      if(revisionFile != null) {
        revision = revisionFile.text.Replace("\n", string.Empty);
      } else {
        revision = ".[Development]";
      }

      TextAsset textureFormatFile =
        (TextAsset) ResourcesAgent.Load("Build/textureFormat");
      if(textureFormatFile != null) {
        textureFormat = textureFormatFile.text.Replace("\n", string.Empty);
      } else {
        textureFormat = "DXT";
      }
    }
  }

  #endregion Initialization
}
