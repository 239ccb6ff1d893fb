/*
 * Draws a cluster marker from an SVG template loaded by the SvgWidget base. OpenSvgDocument
 * deep-copies that template, colours the circle stroke and the count text from the alert flag,
 * writes a shortened count, then scales and centres the text inside its parent. Setting IsAlert
 * later recolours the already loaded Document in place and does not rebuild text or size.
 * GetImageKey folds the count and the alert flag into the key, so markers that differ in either
 * get distinct keys.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Drawing;
using DRAREREX.Framework.Utility;
using Svg;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

/// <summary>
/// Cluster marker showing the total count of its items, highlighted when in alert state.
/// </summary>
public class ClusterTotalCountWidget : SvgWidget {
    private const string TOTAL_COUNT_TEXT_ELEMENT_ID = "TotalCount";
    private const string CIRCLE_ELEMENT_ID = "Circle";
    private const string ALERT_FILL = "#de1900";
    private const string NORMAL_FILL = "#555";
    private const float MAX_FONT_SIZE = 1.7f;

    private readonly int _totalCount;
    /// <summary>
    /// Read by OpenSvgDocument and GetImageKey, so its value when the document opens picks the
    /// first colour.
    /// </summary>
    private bool _isAlert;

    public bool IsAlert {
        get => _isAlert;
        set {
            // Returning early skips recolouring when the flag does not change.
            if (_isAlert == value) {
                return;
            }

            _isAlert = value;
            updateAlertState();
        }
    }

    /// <summary>
    /// Horizontal 7+7 = 14 and vertical 17+17 = 34 are taken from the parent size to get the room
    /// the count text may fill.
    /// </summary>
    private readonly Padding _textPadding = new Padding(7, 17, 7, 17);

    public ClusterTotalCountWidget(int totalCount) : base("") {
        _totalCount = totalCount;
    }

    protected override SvgDocument OpenSvgDocument(string value) {
        // All edits below go to this copy rather than to the document the base returned.
        var document = base.OpenSvgDocument(value)?.DeepCopy<SvgDocument>() as SvgDocument;
        if (document == null) {
            return null;
        }

        var colour = new SvgColourServer(_isAlert ? ColorTranslator.FromHtml(ALERT_FILL) : ColorTranslator.FromHtml(NORMAL_FILL));
        if (document.GetElementById(CIRCLE_ELEMENT_ID) is SvgCircle circle) {
            circle.Stroke = colour;
        }

        // A template without the count element gets only the circle colour.
        if (!(document.GetElementById(TOTAL_COUNT_TEXT_ELEMENT_ID) is SvgText text)) {
            return document;
        }

        text.Fill = colour;

        try {
            // Examples: 12345 gives Math.Round(12.345) = 12, so "12k"; 1234 gives
            // Math.Round(12.34) / 10 = 1.2, so "1.2k"; 999 stays "999". string.Format uses the
            // current culture for the decimal separator.
            text.Text = _totalCount >= 10000
                ? string.Format("{0}k", Math.Round(_totalCount / 1000d))
                : _totalCount >= 1000
                    ? string.Format("{0}k", Math.Round(_totalCount / 100d) / 10d)
                    : _totalCount.ToString();

            SizeF parentSize = text.Parent.As<ISvgBoundable>().Size;
            float availableWidth = parentSize.Width - _textPadding.Horizontal;
            float availableHeight = parentSize.Height - _textPadding.Vertical;
            RectangleF bounds = text.Bounds;
            float widthScale = availableWidth / bounds.Width;
            float heightScale = availableHeight / bounds.Height;
            // The smaller ratio keeps the text inside both limits. Example: a 60x60 parent leaves
            // 46x26; bounds of 20x10 give 2.3 and 2.6, so 2.3, which the next line caps at
            // MAX_FONT_SIZE (1.7 em).
            float scale = Math.Min(widthScale, heightScale);
            text.FontSize = new SvgUnit(SvgUnitType.Em, Math.Min(scale, MAX_FONT_SIZE));

            // Bounds are measured again because the font size just changed, and the vertical
            // position needs the new height.
            bounds = text.Bounds;
            float x = parentSize.Width / 2f - 1f;
            text.X[0] = new SvgUnit(SvgUnitType.Pixel, x);
            // Half the parent height plus half the text height, e.g. (60 + 20) / 2 = 40, centres
            // the text box vertically.
            float y = (parentSize.Height + bounds.Height) / 2f;
            text.Y[0] = new SvgUnit(SvgUnitType.Pixel, y);
        } catch (Exception ex) {
            // Any failure while sizing is logged and the document is still returned with the
            // colour and whatever text changes were already applied.
            Log.Error(ex, "OpenSvgDocument");
        }

        return document;
    }

    protected override string GetImageKey() =>
        string.Format("{0}_count:{1}_alert:{2}", base.GetImageKey(), _totalCount, _isAlert);

    private void updateAlertState() {
        // Before a document is loaded there is nothing to recolour; OpenSvgDocument applies the
        // current flag when it runs.
        if (Document == null) {
            return;
        }

        var colour = new SvgColourServer(_isAlert ? ColorTranslator.FromHtml(ALERT_FILL) : ColorTranslator.FromHtml(NORMAL_FILL));
        if (Document.GetElementById(CIRCLE_ELEMENT_ID) is SvgCircle circle) {
            circle.Stroke = colour;
        }

        if (Document.GetElementById(TOTAL_COUNT_TEXT_ELEMENT_ID) is SvgText text) {
            text.Fill = colour;
        }
    }
}
