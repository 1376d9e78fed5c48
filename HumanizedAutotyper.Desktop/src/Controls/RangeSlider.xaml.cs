using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace HumanizedAutotyper.Desktop.Controls;

public partial class RangeSlider : UserControl
{
    private const double ThumbDiameter = 18;
    private const double TrackHeight = 4;

    public static readonly DependencyProperty MinimumProperty =
        DependencyProperty.Register(
            nameof(Minimum),
            typeof(double),
            typeof(RangeSlider),
            new PropertyMetadata(0d, OnBoundsChanged));

    public static readonly DependencyProperty MaximumProperty =
        DependencyProperty.Register(
            nameof(Maximum),
            typeof(double),
            typeof(RangeSlider),
            new PropertyMetadata(100d, OnBoundsChanged));

    public static readonly DependencyProperty LowerValueProperty =
        DependencyProperty.Register(
            nameof(LowerValue),
            typeof(double),
            typeof(RangeSlider),
            new FrameworkPropertyMetadata(
                25d,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnValueChanged,
                CoerceLowerValue));

    public static readonly DependencyProperty UpperValueProperty =
        DependencyProperty.Register(
            nameof(UpperValue),
            typeof(double),
            typeof(RangeSlider),
            new FrameworkPropertyMetadata(
                75d,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnValueChanged,
                CoerceUpperValue));

    public static readonly DependencyProperty StepProperty =
        DependencyProperty.Register(
            nameof(Step),
            typeof(double),
            typeof(RangeSlider),
            new PropertyMetadata(0d));

    public RangeSlider()
    {
        InitializeComponent();
        Loaded += (_, _) =>
        {
            UpdateAvailability();
            UpdateVisuals();
        };
        IsEnabledChanged += (_, _) =>
        {
            UpdateAvailability();
            UpdateVisuals();
        };
    }

    public event RoutedEventHandler? ValueChanged;

    public double Minimum
    {
        get => (double)GetValue(MinimumProperty);
        set => SetValue(MinimumProperty, value);
    }

    public double Maximum
    {
        get => (double)GetValue(MaximumProperty);
        set => SetValue(MaximumProperty, value);
    }

    public double LowerValue
    {
        get => (double)GetValue(LowerValueProperty);
        set => SetValue(LowerValueProperty, value);
    }

    public double UpperValue
    {
        get => (double)GetValue(UpperValueProperty);
        set => SetValue(UpperValueProperty, value);
    }

    public double Step
    {
        get => (double)GetValue(StepProperty);
        set => SetValue(StepProperty, value);
    }

    /// <summary>
    /// Changing a bound can push stored values outside the new range, so both are coerced again
    /// before redrawing.
    /// </summary>
    private static void OnBoundsChanged(
        DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs e)
    {
        var slider = (RangeSlider)dependencyObject;
        slider.CoerceValue(LowerValueProperty);
        slider.CoerceValue(UpperValueProperty);
        slider.UpdateVisuals();
    }

    /// <summary>
    /// Re-coercing both values after either changes keeps them ordered, because each coercion reads
    /// the other's current value.
    /// </summary>
    private static void OnValueChanged(
        DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs e)
    {
        var slider = (RangeSlider)dependencyObject;
        slider.CoerceValue(LowerValueProperty);
        slider.CoerceValue(UpperValueProperty);
        slider.UpdateVisuals();
        slider.ValueChanged?.Invoke(slider, new RoutedEventArgs());
    }

    /// <summary>
    /// The lower value may never pass the upper value, and both stay inside the effective bounds.
    /// The upper value is clamped into the bounds first, since it can still lie below a Minimum
    /// that was just raised, and Math.Clamp throws when its limits cross.
    /// </summary>
    private static object CoerceLowerValue(DependencyObject dependencyObject, object baseValue)
    {
        var slider = (RangeSlider)dependencyObject;
        return Math.Clamp(
            (double)baseValue,
            slider.EffectiveMinimum,
            Math.Clamp(slider.UpperValue, slider.EffectiveMinimum, slider.EffectiveMaximum));
    }

    private static object CoerceUpperValue(DependencyObject dependencyObject, object baseValue)
    {
        var slider = (RangeSlider)dependencyObject;
        return Math.Clamp(
            (double)baseValue,
            Math.Max(slider.LowerValue, slider.EffectiveMinimum),
            slider.EffectiveMaximum);
    }

    /// <summary>
    /// Swapped bounds are tolerated: Minimum 100 with Maximum 0 still behaves as the range 0 to
    /// 100.
    /// </summary>
    private double EffectiveMinimum => Math.Min(Minimum, Maximum);

    private double EffectiveMaximum => Math.Max(Minimum, Maximum);

    private void TrackCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        UpdateVisuals();
    }

    private void TrackCanvas_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        // Clicks on a thumb belong to its drag handling, not to the track jump.
        if (!IsEnabled || e.OriginalSource is Thumb)
        {
            return;
        }

        double valueAtPointer = Snap(XToValue(e.GetPosition(TrackCanvas).X));
        // A click moves whichever thumb is nearer to the pointer; on a tie the lower thumb wins.
        if (Math.Abs(valueAtPointer - LowerValue) <= Math.Abs(valueAtPointer - UpperValue))
        {
            LowerValue = Math.Min(valueAtPointer, UpperValue);
        }
        else
        {
            UpperValue = Math.Max(valueAtPointer, LowerValue);
        }

        e.Handled = true;
    }

    private void LowerThumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
        if (!IsEnabled)
        {
            return;
        }

        // The drag delta is added to the thumb's current pixel position, so the value follows the
        // pointer even after snapping moved it.
        double currentX = ValueToX(LowerValue);
        LowerValue = Math.Min(Snap(XToValue(currentX + e.HorizontalChange)), UpperValue);
    }

    private void UpperThumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
        if (!IsEnabled)
        {
            return;
        }

        double currentX = ValueToX(UpperValue);
        UpperValue = Math.Max(Snap(XToValue(currentX + e.HorizontalChange)), LowerValue);
    }

    private void UpdateVisuals()
    {
        // Layout before loading or on a canvas no wider than one thumb would place thumbs at
        // meaningless positions, so drawing waits for the next size change.
        if (!IsLoaded || TrackCanvas.ActualWidth <= ThumbDiameter)
        {
            return;
        }

        double lowerX = ValueToX(LowerValue);
        double upperX = ValueToX(UpperValue);
        double thumbLeft = ThumbDiameter / 2;
        // Thumbs travel between their centres at ThumbDiameter / 2 and ActualWidth - ThumbDiameter
        // / 2, so a 218-wide canvas gives 200 of travel; the floor of 1 keeps the mapping from
        // dividing by zero.
        double travel = Math.Max(1, TrackCanvas.ActualWidth - ThumbDiameter);
        double trackY = Math.Max(ThumbDiameter / 2, TrackCanvas.ActualHeight / 2);
        double trackTop = trackY - TrackHeight / 2;

        Canvas.SetLeft(BaseTrack, thumbLeft);
        Canvas.SetTop(BaseTrack, trackTop);
        BaseTrack.Width = travel;
        // The selection bar starts at the lower thumb's centre and spans to the upper thumb's
        // centre, so its width is never negative even if the values briefly cross.
        Canvas.SetLeft(SelectionTrack, lowerX);
        Canvas.SetTop(SelectionTrack, trackTop);
        SelectionTrack.Width = Math.Max(0, upperX - lowerX);

        Canvas.SetLeft(LowerThumb, lowerX - ThumbDiameter / 2);
        Canvas.SetTop(LowerThumb, trackY - ThumbDiameter / 2);
        Canvas.SetLeft(UpperThumb, upperX - ThumbDiameter / 2);
        Canvas.SetTop(UpperThumb, trackY - ThumbDiameter / 2);
    }

    private void UpdateAvailability()
    {
        // When disabled, the selection bar and thumbs are hidden, leaving only the base track.
        SelectionTrack.Opacity = IsEnabled ? 1 : 0;
        LowerThumb.Visibility = IsEnabled ? Visibility.Visible : Visibility.Collapsed;
        UpperThumb.Visibility = IsEnabled ? Visibility.Visible : Visibility.Collapsed;
    }

    private double ValueToX(double value)
    {
        // Equal bounds leave no range to map, so every value sits at the left end instead of
        // dividing by zero.
        double range = EffectiveMaximum - EffectiveMinimum;
        if (range <= 0)
        {
            return ThumbDiameter / 2;
        }

        double travel = Math.Max(1, TrackCanvas.ActualWidth - ThumbDiameter);
        // Example: Minimum 0, Maximum 100, value 25, travel 200 gives progress 0.25 and an x of 9
        // + 50 = 59.
        double progress = (Math.Clamp(value, EffectiveMinimum, EffectiveMaximum) - EffectiveMinimum) / range;
        return ThumbDiameter / 2 + progress * travel;
    }

    private double XToValue(double x)
    {
        double range = EffectiveMaximum - EffectiveMinimum;
        if (range <= 0)
        {
            return EffectiveMinimum;
        }

        double travel = Math.Max(1, TrackCanvas.ActualWidth - ThumbDiameter);
        double progress = Math.Clamp((x - ThumbDiameter / 2) / travel, 0, 1);
        return EffectiveMinimum + progress * range;
    }

    private double Snap(double value)
    {
        // A Step of zero or below turns snapping off and only clamps.
        if (Step <= 0)
        {
            return Math.Clamp(value, EffectiveMinimum, EffectiveMaximum);
        }

        // Snapping counts steps from the effective minimum, so Minimum 5 with Step 10 gives 5, 15,
        // 25, then clamps so rounding cannot overshoot Maximum.
        return Math.Clamp(
            EffectiveMinimum + Math.Round((value - EffectiveMinimum) / Step) * Step,
            EffectiveMinimum,
            EffectiveMaximum);
    }
}
