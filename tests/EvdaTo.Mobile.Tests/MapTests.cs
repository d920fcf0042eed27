/*
 * Drives the map feature end to end through the app harness. One helper signs in, opens the Map
 * search page from the menu and waits until its maps have loaded. A second helper taps Search and
 * waits until the floor map has both an image and at least one marker. The tests cover the map
 * picker's grouping, collapsing and toggling, and the empty picker when the server cannot be
 * reached. They also cover the name, group and type filters with their marker positions, and the
 * floor map's popup, centring and pan and pinch limits. Each test creates and disposes its own
 * harness.
 */
using System.Net;
using System.Net.Sockets;
using Android;
using EvdaTo.Mobile.Models.Search;
using EvdaTo.Mobile.ViewModels;
using EvdaTo.Mobile.Views;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Tests
{
    public class MapTests
    {
        /// <summary>
        /// Signs in before opening the menu and returns the search view model only once
        /// AvailableMaps is non-null, so callers can pick a map from it straight away.
        /// </summary>
        static MapSearchViewModel OpenMapSearch(AppHarness app)
        {
            app.Launch();
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            app.OpenMenu();
            app.Tap("Map");
            // The page's BindingContext must be this view model type; any other type makes the
            // cast throw InvalidCastException.
            var viewModel = (MapSearchViewModel)app.WaitFor<MapSearchPage>().BindingContext;
            app.WaitUntil(() => viewModel.AvailableMaps != null, "the maps");
            return viewModel;
        }

        /// <summary>
        /// Waits for both the image and a non-empty marker list, so a search that finds nothing
        /// times out here instead of returning an empty map.
        /// </summary>
        static (FloorMapPage Page, FloorMapViewModel ViewModel) Search(AppHarness app)
        {
            app.Tap("Search");
            var page = app.WaitFor<FloorMapPage>();
            var viewModel = (FloorMapViewModel)page.BindingContext;
            app.WaitUntil(() => viewModel.MapImage != null && viewModel.MobileMapEntities.Count > 0, "the markers");
            return (page, viewModel);
        }

        /// <summary>
        /// Executes the picker's item command directly rather than through the view; Single throws
        /// unless exactly one map across all groups has that name.
        /// </summary>
        static void TapMap(AppHarness app, MapSelectionViewModel picker, string name) =>
            app.Run(() => picker.MapGroupItemTappedCommand.Execute(picker.GroupedMaps.SelectMany(g => g).Single(m => m.MapName == name)));

        [Fact]
        public void MapPicker_GroupsByHierarchy_CollapsesTogglesTheChoiceAndHandsItBack()
        {
            using var app = new AppHarness();
            var search = OpenMapSearch(app);
            Assert.False(app.Find<Button>("Search").IsEnabled);
            // A throwaway Label bound to SelectedMap.Name stands in for what the search page
            // displays, so the handed-back choice can be read as text.
            var shownMap = app.Run(() => new Label { BindingContext = search });
            app.Run(() => shownMap.SetBinding(Label.TextProperty, "SelectedMap.Name"));

            app.Tap("Map (Required)");
            var picker = (MapSelectionViewModel)app.WaitFor<MapSelectionPage>().BindingContext;
            // One group per location hierarchy, ordered by hierarchy name, each holding its maps.
            app.WaitUntil(() => picker.GroupedMaps?.Count == 3, "the grouped maps");
            Assert.Equal(new[] { "East Floor 1", "East Floor 2", "West Floor 1" }, picker.GroupedMaps.Select(g => g.LocationHierarchyName));
            Assert.Equal("East Floor 2", picker.GroupedMaps[1].Single().MapName);

            var group = picker.GroupedMaps[1];
            // A header tap collapses the group by emptying its items and setting IsCollapsed; a
            // second tap puts the map back.
            app.Run(() => picker.GroupHeaderTappedCommand.Execute(group));
            Assert.Empty(group);
            Assert.True(group.IsCollapsed);
            app.Run(() => picker.GroupHeaderTappedCommand.Execute(group));
            Assert.Equal("East Floor 2", group.Single().MapName);

            TapMap(app, picker, "East Floor 2");
            Assert.Equal("map-east-2", picker.SelectedMapId);
            // Tapping the already selected map toggles it off, clearing SelectedMapId and the
            // item's IsSelected.
            TapMap(app, picker, "East Floor 2");
            Assert.Null(picker.SelectedMapId);
            Assert.False(group.Single().IsSelected);
            TapMap(app, picker, "West Floor 1");
            app.Tap("Done");

            app.WaitFor<MapSearchPage>();
            // The choice reaches the search page asynchronously, so the test waits for SelectedMap
            // before checking the bound label and the now enabled Search button.
            app.WaitUntil(() => search.SelectedMap?.Id == "map-west-1", "the chosen map");
            Assert.Equal("West Floor 1", shownMap.Text);
            Assert.True(app.Find<Button>("Search").IsEnabled);
        }

        [Fact]
        public void MapSearch_LoadFailing_SaysSo_AndThePickerOpensEmpty()
        {
            using var app = new AppHarness();
            app.Launch();
            app.SignIn("jjones", "Nurse#2026", "NORTH");
            // Nothing listens at the server's address any more.
            var gone = new TcpListener(IPAddress.Loopback, 0);
            gone.Start();
            app.Session.BaseApiUrl = $"http://127.0.0.1:{((IPEndPoint)gone.LocalEndpoint).Port}/api/v2/";
            gone.Stop();

            app.OpenMenu();
            app.Tap("Map");
            app.WaitFor<MapSearchPage>();
            // The failed load is reported as exactly one toast.
            app.WaitUntil(() => Phone.Toasts.Count == 1, "the message");

            app.Tap("Map (Required)");
            var picker = (MapSelectionViewModel)app.WaitFor<MapSelectionPage>().BindingContext;
            // The picker still opens, with an empty group list rather than a null one.
            app.WaitUntil(() => picker.GroupedMaps?.Count == 0, "the empty picker");
        }

        [Fact]
        public void MapSearch_ShowsTheMapAtItsSizeWithAMarkerWhereEachFoundItemIs()
        {
            using var app = new AppHarness();
            var search = OpenMapSearch(app);
            app.Run(() => search.SelectedMap = search.AvailableMaps.Single(m => m.Id == "map-east-1"));

            // Spaces holds no item itself: its child groups, East Rooms and Units, are searched too.
            app.Tap("Groups");
            app.WaitFor<GroupSelectionPage>();
            app.Tap("Spaces");
            app.Tap("Done");
            app.WaitFor<MapSearchPage>();

            var (page, floorMap) = Search(app);

            Assert.Equal("East Floor 1", floorMap.Title);
            // The image is requested at the map's own size of 1000 by 600.
            Assert.Equal(1000, page.FindByName<Image>("FloorMapPageImage").WidthRequest);
            Assert.Equal(600, page.FindByName<Image>("FloorMapPageImage").HeightRequest);
            // Ordering by name makes the comparison independent of the order in which markers were
            // built.
            Assert.Equal(new[] { ("ICU Unit", 725, 300), ("Room 101", 150, 150), ("Room 102", 350, 150) },
                floorMap.MobileMapEntities.Select(e => (e.MapEntity.EntityName, e.X, e.Y)).OrderBy(e => e.EntityName));
            Assert.Equal(3, app.FindAll<SvgCachedImage>().Count);
            // The marker's rectangle is centred on its point with a 48 by 48 icon: 725 − 24 = 701
            // and 300 − 24 = 276.
            Assert.Equal(new Rectangle(701, 276, 48, 48), floorMap.MobileMapEntities.Single(e => e.X == 725).Rectangle);

            // Popping back keeps the chosen map and groups, so this search differs only by the
            // name filter.
            app.Run(() => page.Navigation.PopAsync());
            app.Enter("Type Item Name", "101");
            var (_, byName) = Search(app);
            Assert.Equal("Room 101", byName.MobileMapEntities.Single().MapEntity.EntityName);

            // A chosen item type: the unit, not the rooms.
            app.Run(() => app.Page.Navigation.PopAsync());
            // Clearing the name so that only the item type filter narrows the next search.
            app.Enter("Type Item Name", null);
            app.Tap("Display");
            app.WaitFor<EntityModelSelectionPage>();
            app.Tap("Nursing Units");
            app.Tap("Done");
            app.WaitFor<MapSearchPage>();
            Assert.Equal("ICU Unit", Search(app).ViewModel.MobileMapEntities.Single().MapEntity.EntityName);
        }

        [Fact]
        public void FloorMap_MarkerShowsItsPopup_ScrollsToCentreAndItem_PanAndPinchStayOnTheMap()
        {
            using var app = new AppHarness();
            var search = OpenMapSearch(app);
            app.Run(() => search.SelectedMap = search.AvailableMaps.Single(m => m.Id == "map-east-1"));
            app.Enter("Type Item Name", "ICU");
            var (page, floorMap) = Search(app);
            // The screen lays the page out at 400 x 800, as a renderer would.
            app.Run(() =>
            {
                // Marking every view platform-enabled lets Layout size the children without a real
                // renderer.
                foreach (var view in app.FindAll<VisualElement>())
                    view.IsPlatformEnabled = true;
                page.Layout(new Rectangle(0, 0, 400, 800));
            });
            var layout = page.FindByName<AbsoluteLayout>("FloorMapLayout");

            // The first tap on the only marker opens its popup; the second tap on the same marker
            // closes it.
            app.Tap(app.FindAll<SvgCachedImage>().Single());
            Assert.Equal(("ICU Unit", "ICU"), (floorMap.SelectedMapEntityPopup.EntityName, floorMap.SelectedMapEntityPopup.LocationName));
            Assert.True(app.Find<Label>("ICU Unit").IsVisible && ((Frame)app.Find<Label>("ICU").Parent.Parent).IsVisible);
            app.Tap(app.FindAll<SvgCachedImage>().Single());
            Assert.Null(floorMap.SelectedMapEntityPopup);

            app.Run(() => floorMap.ScrollToCenterOfMapCommand.Execute(null));
            // Centring translates the layout so the map's centre (500, 300) sits at the screen's
            // centre (200, 400), giving −300 and 100.
            app.WaitUntil(() => layout.TranslationX == 200 - 500 && layout.TranslationY == 400 - 300, "the map centred");
            app.Run(() => floorMap.ScrollToMapEntityCommand.Execute(floorMap.MobileMapEntities.Single()));
            // The marker at x 725 moves X to 200 − 725 = −525; Y is unchanged because the marker's
            // y matches the map's centre of 300.
            app.WaitUntil(() => layout.TranslationX == 200 - 725 && layout.TranslationY == 400 - 300, "the item centred");

            var pan = (IPanGestureController)layout.GestureRecognizers.OfType<PanGestureRecognizer>().Single();
            app.Run(() =>
            {
                pan.SendPanStarted(layout, 1);
                // An oversized pan is clamped so the screen's centre stays on the map: X stops at
                // 200 with the map's left edge at the centre, and Y at 400 − 600 = −200 with its
                // bottom edge there.
                pan.SendPan(layout, 5000, -5000, 1);
            });
            Assert.Equal((200, 400 - 600), (layout.TranslationX, layout.TranslationY));

            var pinch = (IPinchGestureController)layout.GestureRecognizers.OfType<PinchGestureRecognizer>().Single();
            app.Run(() =>
            {
                pinch.SendPinchStarted(layout, new Point(0.5, 0.5));
                // A pinch of 10 is capped, so the layout's Scale ends at 3.
                pinch.SendPinch(layout, 10, new Point(0.5, 0.5));
            });
            Assert.Equal(3, layout.Scale);
        }
    }
}
