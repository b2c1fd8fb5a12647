/*
 * Defines an empty 300 by 300 window whose only owned resource is a component container, created
 * in InitializeComponent and released when the form is disposed.
 */
using System;
using System.Windows.Forms;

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
        /// The base Dispose still runs when Cleanup throws.
        /// </summary>
        protected override void Dispose( Boolean disposing ) {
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
            // components is null until InitializeComponent assigns it, so this check keeps
            // disposal from throwing if construction stopped before that point.
            if ( components != null ) {
                components.Dispose();
            }
        }
        private System.ComponentModel.Container components = null;
    }
}
