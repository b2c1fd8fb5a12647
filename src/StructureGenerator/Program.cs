/*
 * Runs an SgForm as the main window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace StructureGenerator {
    static class Program {
        [STAThread]
        static void Main() {
            Application.Run( new SgForm() );
        }
    }
}
