using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace StructureGenerator {
    public class SgForm : Form {
        public SgForm() {
            InitializeComponent();
        }
        void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Size = new System.Drawing.Size( 300, 300 );
            Text = "SgForm";
            Padding = new Padding(0);
            AutoScaleMode = AutoScaleMode.Font;
        }
        /// <summary>
        /// The MarshalAs attribute marshals the flag as a one-byte value; the base Dispose still
        /// runs when Cleanup throws.
        /// </summary>
        protected override void Dispose( [MarshalAs(UnmanagedType.U1)] Boolean disposing ) {
            try {
                if ( disposing ) {
                    Cleanup();
                }
            }
            finally {
                base.Dispose( disposing );
            }
        }
        void Cleanup() {
            System.ComponentModel.IContainer cp = components;
            // The components container is set in InitializeComponent, but the check keeps Cleanup
            // safe to run if it was never created.
            if ( cp != null ) {
                cp.Dispose();
            }
        }
        private System.ComponentModel.Container components = null;
    }
}
