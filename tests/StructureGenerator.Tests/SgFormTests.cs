/*
 * Calls the assembly's entry point by reflection and captures the first open form from a one-shot
 * Application.Idle handler. Closing that form from the handler ends Application.Run, after which
 * the test checks its title, size, visibility and disposal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

using StructureGenerator;

public class SgFormTests {
    [Fact]
    public void MainShowsTheWindowAndDisposesItWhenClosed() {
        Form shown = null;
        bool visible = false;
        EventHandler close = null;
        close = delegate {
            // Removing the handler first stops it from running on later idle events.
            Application.Idle -= close;
            shown = Application.OpenForms[0];
            visible = shown.Visible;
            shown.Close();
        };
        Application.Idle += close;
        typeof(SgForm).Assembly.EntryPoint.Invoke( null, null );
        Assert.IsType<SgForm>( shown );
        Assert.True( visible );
        Assert.Equal( "SgForm", shown.Text );
        Assert.Equal( new Size( 300, 300 ), shown.Size );
        Assert.True( shown.IsDisposed );
    }
}
