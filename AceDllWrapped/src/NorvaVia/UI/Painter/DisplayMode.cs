namespace NorvaVia.UI.Painter {
    /// <summary>
    /// The Pocket PC screen sizes a theme is previewed at; ThemePreview.ChangeMode sets each one's sizes.
    /// </summary>
    public enum DisplayMode {
        QVGA,
        QVGA_Portrait,
        QVGA_Landscape,
        VGA,
        VGA_Portrait,
        VGA_Landscape
    }
}
