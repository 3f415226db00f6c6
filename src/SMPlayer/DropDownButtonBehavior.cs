/*
 * Opens a button's context menu as a drop-down whenever the button is clicked. OnAttached
 * subscribes to the button's Click event. Each click that finds a menu and no open flag subscribes
 * to the menu's Closed event, anchors the menu to the button and opens it. When the menu closes,
 * the flag is cleared and that Closed subscription is removed, so the next click can open the menu
 * again.
 */
namespace SMPlayer
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Microsoft.Xaml.Behaviors;

    public class DropDownButtonBehavior : Behavior<Button>
    {
        /// <summary>
        /// Goes up by one for each Closed subscription made on a click and down by one when the
        /// Closed handler removes it.
        /// </summary>
        private long attachedCount = 0;
        private bool isContextMenuOpen = false;

        protected override void OnAttached()
        {
            base.OnAttached();
            // Passing true makes the handler run even when another handler has already marked the
            // click as handled.
            this.AssociatedObject.AddHandler(
                Button.ClickEvent,
                new RoutedEventHandler(this.AssociatedObject_Click), 
                true);
        }

        private void AssociatedObject_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            if (button != null && button.ContextMenu != null)
            {
                // Stops a second click from reopening the menu or stacking another Closed handler
                // while the menu is still open.
                if (!this.isContextMenuOpen)
                {
                    button.ContextMenu
                        .AddHandler(ContextMenu.ClosedEvent, 
                        new RoutedEventHandler(this.ContextMenu_Closed), 
                        true);
                    System.Threading.Interlocked.Increment(ref this.attachedCount);
                    // Anchors the menu to the button so that it pops up at the button rather than
                    // at the mouse.
                    button.ContextMenu.PlacementTarget = button;
                    button.ContextMenu.IsOpen = true;
                    this.isContextMenuOpen = true;
                }
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.RemoveHandler(
                Button.ClickEvent, 
                new RoutedEventHandler(this.AssociatedObject_Click));
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            this.isContextMenuOpen = false;
            ContextMenu contextMenu = sender as ContextMenu;

            if (contextMenu != null)
            {
                // Removing the handler here keeps handlers from piling up on the menu across
                // repeated opens.
                contextMenu.RemoveHandler(
                    ContextMenu.ClosedEvent, 
                    new RoutedEventHandler(this.ContextMenu_Closed));
                System.Threading.Interlocked.Decrement(ref this.attachedCount);
            }
        }
    }
}
