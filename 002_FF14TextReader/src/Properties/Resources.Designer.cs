using System.Drawing;
using System.Resources;

namespace FF14TextReader.Properties {
	/// <summary>
	/// Resources.resx の画像
	/// </summary>
	internal class Resources {

		private static ResourceManager resourceManager;

		internal static ResourceManager ResourceManager {
			get {
				if(resourceManager == null) {
					resourceManager = new ResourceManager("FF14TextReader.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceManager;
			}
		}

		internal static Bitmap btn_list_open {
			get { return (Bitmap)ResourceManager.GetObject("btn_list_open"); }
		}

		internal static Bitmap btn_list_close {
			get { return (Bitmap)ResourceManager.GetObject("btn_list_close"); }
		}

		internal static Bitmap mbtn2_play {
			get { return (Bitmap)ResourceManager.GetObject("mbtn2_play"); }
		}

		internal static Bitmap mbtn2_play_down {
			get { return (Bitmap)ResourceManager.GetObject("mbtn2_play_down"); }
		}

		internal static Bitmap mbtn2_pause {
			get { return (Bitmap)ResourceManager.GetObject("mbtn2_pause"); }
		}

		internal static Bitmap mbtn2_pause_down {
			get { return (Bitmap)ResourceManager.GetObject("mbtn2_pause_down"); }
		}

		internal static Bitmap mbtn2_fwd {
			get { return (Bitmap)ResourceManager.GetObject("mbtn2_fwd"); }
		}

		internal static Bitmap mbtn2_fwd_down {
			get { return (Bitmap)ResourceManager.GetObject("mbtn2_fwd_down"); }
		}

		internal static Bitmap mbtn2_rwd {
			get { return (Bitmap)ResourceManager.GetObject("mbtn2_rwd"); }
		}

		internal static Bitmap mbtn2_rwd_down {
			get { return (Bitmap)ResourceManager.GetObject("mbtn2_rwd_down"); }
		}
	}
}
