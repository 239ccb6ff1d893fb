/*
 * Edits a configuration as plain text in a multiline text box, as a user control that fills the
 * configurator tab. LoadConfiguration reads the stream as UTF-8 into a cached string and the box.
 * SaveConfiguration writes the box text back without a byte-order mark and updates the cache.
 * ResetConfiguration puts the cached text back into the box. Typing sets a change flag, and each
 * flip of that flag is reported to ConfigChanged subscribers.
 */
using System;
using System.Collections.Generic;

namespace ConfiguratorInterface
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;
	using System.IO;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Summary description for FallbackConfigurator.
	/// </summary>
	public class FallbackConfigurator : System.Windows.Forms.UserControl, IConfigurator, System.IDisposable
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        ///<summary>Текстовое поле с конфугурацией</summary>
		private System.Windows.Forms.TextBox _configText;
        ///<summary>Менеджер для работы с объектами системы</summary>
		private readonly IManager _manager;
		/// <summary>
		/// Last text loaded or saved, and null until then; ResetConfiguration copies it back into
		/// the box.
		/// </summary>
		private string _config;
        private bool _changed;
		private ConfigChangedEventHandler h;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._configText = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// _configText
			// 
			this._configText.Dock = System.Windows.Forms.DockStyle.Fill;
			this._configText.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this._configText.Location = new System.Drawing.Point(0, 0);
			this._configText.Multiline = true;
			this._configText.Name = "_configText";
			this._configText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this._configText.Size = new System.Drawing.Size(150, 150);
			this._configText.TabIndex = 0;
			this._configText.WordWrap = false;
			this._configText.TextChanged += new System.EventHandler(this._configText_TextChanged);
			// 
			// FallbackConfigurator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._configText);
			this.Name = "FallbackConfigurator";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private bool Changed
		{
			get { return (this._changed); }
			set {
				// XOR is true only when the flag actually flips, so setting true twice raises one
				// event. Subscribers run before the field is updated.
				if(this._changed ^ value) {
					if (this.h != null)
						this.h(this, new ConfigChangedEventArgs(value));
					this._changed = value;
				}
			}
		}

        private readonly string _uid = "";

		public FallbackConfigurator()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		
		public FallbackConfigurator(IManager manager, string uid)
		{
            _manager = manager;
            _uid = uid;
            // This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region IConfigurator Members

		/// <summary>Содержимое вкладки</summary>
		public System.Windows.Forms.Control Control  {
			get {
				return this;
			}
		}
        ///<summary>Страницы сложной вкладки</summary>
		public System.Windows.Forms.TabControl.TabPageCollection TabPages {
			get {
				return null;
			}
		}
        ///<summary>Конфигурация корректна</summary>
		public bool IsValid {
			get {
				return true;
			}
		}
        ///<summary>Обновить конфигурацию на вкладке</summary>
		public void ResetConfiguration() {
			this._configText.Text = this._config;
			// Must follow the Text assignment, because that assignment can raise TextChanged,
			// which sets the flag to true.
			this.Changed = false;
		}
		///<summary>Загрузить конфигурацию из потока</summary>
		public void LoadConfiguration(Stream stream) {
            // Disposing the reader also closes the caller's stream.
            using(TextReader reader = new StreamReader(stream, UTF8EncodingWithoutBOM.Instance)) {
				this._config = reader.ReadToEnd();
				this._configText.Text = this._config;
				// Clears the flag that loading the text into the box may have set through
				// TextChanged.
				this.Changed = false;
			}
		}
        public void SaveConfiguration(Stream stream, out string[] dependencies, out OfferBase[] offers, out Dictionary<string, int> licensedFeatures) {
			// Plain text yields no dependencies, offers or licensed features, so all three outputs
			// are null.
			dependencies = null;
			offers = null;
            licensedFeatures = null;

            using(StreamWriter writer = new StreamWriter(stream, UTF8EncodingWithoutBOM.Instance)) {
				this._config = this._configText.Text;
				writer.Write(this._config);
			}
			// Runs after the writer is disposed, so subscribers are notified only once the text
			// has been flushed.
			this.Changed = false;
		}

		public event ConfigChangedEventHandler ConfigChanged {
			// Synchronized locks the instance, so concurrent subscribe and unsubscribe calls do
			// not lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				this.h += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				this.h -= value;
			}
		}

		public void OnStart() {
		}

		public void OnStop() {
		}
        #endregion

        /// <summary>
        /// Событие изменения ткстового поля
        /// </summary>
        private void _configText_TextChanged(object sender, System.EventArgs e) {
            this.Changed = true;
        }

        private class UTF8EncodingWithoutBOM : UTF8Encoding {
            public static UTF8EncodingWithoutBOM Instance = new UTF8EncodingWithoutBOM();

            /// <summary>
            /// An empty preamble stops StreamWriter from writing a byte-order mark.
            /// </summary>
            private static byte[] _preamble = new byte[0];

            public override byte[] GetPreamble() {
                return _preamble;
            }
        }
    }
}
