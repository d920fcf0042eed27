/*
 * Shows a floor map that the user can drag and pinch-zoom, and that the view model can move to the
 * map's center or to a chosen map entity. The constructor takes the view model from the
 * BindingContext set up by the XAML and gives it two commands that start the scroll methods. The
 * pan and pinch handlers change the translation and scale of FloorMapLayout. After each pinch the
 * page adds to scaleCorrectionX/Y, and both the pan limits and the entity scroll add these
 * offsets, because zooming around an anchor other than the top-left corner shifts where map
 * content ends up.
 */
using System;
using System.Threading.Tasks;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvdaTo.Mobile.Models.Search;
using EvdaTo.Mobile.ViewModels;

namespace EvdaTo.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FloorMapPage : ContentPage
    {
        /// <summary>
        /// Holds the layout's scale when the pinch starts. It weights each scale step and shows on
        /// completion whether the zoom changed.
        /// </summary>
        double scaleStart = 1;
        double scaleMin = 0.25;
        double scaleMax = 3;
        /// <summary>
        /// Running offsets that only grow after each pinch and are never reset.
        /// </summary>
        double scaleCorrectionX;
        double scaleCorrectionY;
        /// <summary>
        /// e.TotalX/TotalY add up from the start of the gesture, so the last values are kept to get
        /// the change since the previous event.
        /// </summary>
        double previousPanTotalX;
        double previousPanTotalY;
        FloorMapViewModel viewModel;

        public FloorMapPage()
        {
            InitializeComponent();

            // Relies on InitializeComponent having set BindingContext to a FloorMapViewModel.
            // Otherwise this line or the next one throws.
            viewModel = (FloorMapViewModel)BindingContext;
            viewModel.Navigation = Navigation;

            NavigationPage.SetBackButtonTitle(this, "Back");

            viewModel.ScrollToCenterOfMapCommand = new Command(() =>
            {
                // The task is not awaited, so the command returns before the move finishes.
                ScrollToCenterOfMapAsync();
            });

            viewModel.ScrollToMapEntityCommand = new Command<MobileMapEntity>((MobileMapEntity mobileMapEntity) =>
            {
                ScrollToMapEntityAsync(mobileMapEntity);
            });            
        }

        async Task ScrollToCenterOfMapAsync()
        {
            // A missing width or height counts as 0.
            int mapWidth = viewModel.Map.Width ?? 0;
            int mapHeight = viewModel.Map.Height ?? 0;

            double centerOfThePageX = PageWrapper.Width / 2;
            // This is integer division, so for example 1001 gives 500. With a page 400 wide and a
            // map 1000 wide, translationX is 200 - 500 = -300, which puts the map's midpoint at
            // the page's center. It ignores the current scale.
            double centerOfTheMapX = mapWidth / 2;

            double translationX = centerOfThePageX - centerOfTheMapX;

            double centerOfThePageY = PageWrapper.Height / 2;
            double centerOfTheMapY = mapHeight / 2;

            double translationY = centerOfThePageY - centerOfTheMapY;

            await FloorMapLayout.TranslateTo(translationX, translationY, 1);
        }

        async Task ScrollToMapEntityAsync(MobileMapEntity mobileMapEntity)
        {
            double scale = FloorMapLayout.Scale;
            double pageWidth = PageWrapper.Width;
            double pageHeight = PageWrapper.Height;

            double centerOfThePageX = pageWidth / 2;
            // Entity coordinates are scaled to match the zoomed layout. For example, with a page
            // 400 wide, a scale of 2, X = 150 and no correction, the result is 200 - 300 = -100.
            double centerOfTheMapEntityX = mobileMapEntity.X * scale;

            double translationX = centerOfThePageX - centerOfTheMapEntityX + scaleCorrectionX;

            double centerOfThePageY = pageHeight / 2;
            double centerOfTheMapEntityY = mobileMapEntity.Y * scale;

            double translationY = centerOfThePageY - centerOfTheMapEntityY + scaleCorrectionY;
            
            await FloorMapLayout.TranslateTo(translationX, translationY, 200);
        }

        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            double scale = FloorMapLayout.Scale;
            double pageWidth = PageWrapper.Width;
            double pageHeight = PageWrapper.Height;

            int mapWidth = viewModel.Map.Width ?? 0;
            int mapHeight = viewModel.Map.Height ?? 0;

            // Constrain the floor map position within display boundaries by providing minimum (clampMinX) and maximum (clampMaxX) values - Horizontal clamping
            double clampMinX = pageWidth / 2 - mapWidth * scale + scaleCorrectionX;
            // For example, with a page 400 wide, a map 1000 wide, a scale of 1 and no correction,
            // the range is -800 to 200. The map's left edge can't pass the page center, and its
            // right edge can't move left of it.
            double clampMaxX = pageWidth / 2 + scaleCorrectionX;

            // Constrain the floor map position within display boundaries by providing minimum (clampMinY) and maximum (clampMaxY) values - Vertical clamping
            double clampMinY = pageHeight / 2 - mapHeight * scale + scaleCorrectionY;
            double clampMaxY = pageHeight / 2 + scaleCorrectionY;

            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    // TotalX/TotalY start again from zero for each new gesture.
                    previousPanTotalX = 0;
                    previousPanTotalY = 0;

                    break;

                case GestureStatus.Running:

                    // Pan the floor map horizontally
                    double panX = e.TotalX - previousPanTotalX;
                    // The change is multiplied by the scale, so the same finger movement moves the
                    // map further when it is zoomed in.
                    double translationX = FloorMapLayout.TranslationX + (panX * scale);

                    translationX = Clamp(translationX, clampMinX, clampMaxX);
                    FloorMapLayout.TranslationX = Clamp(translationX, clampMinX, clampMaxX);

                    // Pan the floor map vertically
                    double panY = e.TotalY - previousPanTotalY;
                    double translationY = FloorMapLayout.TranslationY + (panY * scale);

                    translationY = Clamp(translationY, clampMinY, clampMaxY);
                    FloorMapLayout.TranslationY = Clamp(translationY, clampMinY, clampMaxY);

                    previousPanTotalX = e.TotalX;
                    previousPanTotalY = e.TotalY;

                    break;

                case GestureStatus.Completed:
                    break;
            }
        }

        private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            switch (e.Status)
            {
                case GestureStatus.Started:
                    scaleStart = FloorMapLayout.Scale;

                    // Calculate AnchorX and AnchorY
                    FloorMapLayout.AnchorX = e.ScaleOrigin.X;
                    // ScaleOrigin is a fraction of the element's size, which fits the 0 to 1 range
                    // of the anchor properties.
                    FloorMapLayout.AnchorY = e.ScaleOrigin.Y;

                    break;

                case GestureStatus.Running:

                    // Calculate and set new scale based on previous scale and the new calculation of the scale. Limit the boundaries to scaleMin and scaleMax
                    double newScale = FloorMapLayout.Scale + (e.Scale - 1) * scaleStart;
                    FloorMapLayout.Scale = Clamp(newScale, scaleMin, scaleMax);

                    break;

                case GestureStatus.Completed:

                    // A pinch that ends at its starting scale leaves the corrections unchanged.
                    if (FloorMapLayout.Scale == scaleStart)
                    {
                        return;
                    }

                    int mapWidth = viewModel.Map.Width ?? 0;
                    int mapHeight = viewModel.Map.Height ?? 0;

                    // Calculate and provide AnchorX and AnchorY scale correction
                    double scaleDifference = FloorMapLayout.Scale - scaleStart;
                    // For example, with AnchorX 0.5, a map 1000 wide and a scale going from 1 to
                    // 2, scaleCorrectionX grows by 500.
                    scaleCorrectionX += FloorMapLayout.AnchorX * mapWidth * scaleDifference;
                    scaleCorrectionY += FloorMapLayout.AnchorY * mapHeight * scaleDifference;

                    break;
            }
        }

        double Clamp(double value, double min, double max)
        {
            // With a map width or height of 0, the limits are equal, so the value is returned
            // without clamping.
            if (min >= max)
            {
                Console.WriteLine("ERROR: 'min' must be less than 'max'. Returning 'value'.");
                return value;
            }

            value = Math.Max(value, min);
            value = Math.Min(value, max);
            return value;
        }
    }
}
