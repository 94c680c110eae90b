using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace CALNORIO.ControlBase
{
    /// <summary>
    /// Represents a user control with a grid splitter that allows the user to resize 2 panes
    /// </summary>
    public class SimpleSplitter : UserControl
    {
        /// <summary>
        /// Constructs a simple spliter with 2 dock panels and a grid splitter between them
        /// </summary>
        public SimpleSplitter()
        {
            // Three columns: left pane, splitter, right pane. The Auto middle column takes the
            // splitter's fixed width.
            this.Content = grid;
            grid.RowDefinitions.Add(new RowDefinition());

            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            // ShowsPreview draws a ghost line while dragging and resizes only when the mouse is
            // released.
            GridSplitter gridSplitter = new GridSplitter { ShowsPreview = true };
            gridSplitter.SetValue(Grid.RowProperty, 0);
            gridSplitter.SetValue(Grid.ColumnProperty, 1);
            gridSplitter.VerticalAlignment = VerticalAlignment.Stretch;
            gridSplitter.HorizontalAlignment = HorizontalAlignment.Stretch;
            gridSplitter.Width = 10;
            grid.Children.Add(gridSplitter);

            leftStack.VerticalAlignment = VerticalAlignment.Stretch;
            leftStack.HorizontalAlignment = HorizontalAlignment.Stretch;

            rightStack.VerticalAlignment = VerticalAlignment.Stretch;
            rightStack.HorizontalAlignment = HorizontalAlignment.Stretch;

            leftStack.SetValue(Grid.ColumnProperty, 0);
            rightStack.SetValue(Grid.ColumnProperty, 2);

            // Both panes stretch to fill their star-sized columns unless RightWidth sets a fixed
            // width.
            grid.Children.Add(leftStack);
            grid.Children.Add(rightStack);
        }

        /// <summary>
        /// Gets or sets the left width
        /// </summary>
        public double LeftWidth
        {
            get
            {
                // Reads the width value of the left column, in pixels once a width has been set.
                return grid.ColumnDefinitions[0].Width.Value;
            }
            set
            {
                // Replaces column 0 with a column of the given width in pixels.
                grid.ColumnDefinitions[0] = new ColumnDefinition() { Width = new GridLength(value, GridUnitType.Pixel) };
            }
        }

        /// <summary>
        /// Gets or sets the right width
        /// </summary>
        public double RightWidth
        {
            get
            {
                // Before a value is set this is NaN, the default for a WPF Width.
                return rightStack.Width;
            }
            set
            {
                rightStack.Width = value;
            }
        }

        private Grid grid = new Grid();
        private DockPanel leftStack = new DockPanel();
        private DockPanel rightStack = new DockPanel();

        /// <summary>
        /// Gets the left stack collection of user controls
        /// </summary>
        public UIElementCollection Left
        {
            get
            {
                return leftStack.Children;
            }
        }

        /// <summary>
        /// Gets the right stack collection of user controls
        /// </summary>
        public UIElementCollection Right
        {
            get
            {
                return rightStack.Children;
            }
        }
    }
}
