// Stand-in for DxLib's .NET wrapper (namespace DxLibDLL, class DX), a native Windows game library
// that can't run here. It is not the library: it holds only the members this project calls, and does
// their work with Windows Forms and System.Drawing. A window shows a 640x480 back buffer, keys come
// from the window, there is no joypad (pad 1 answers from the keyboard, as the library's
// keyboard-as-pad-1 input does) and no audio device (a sound handle keeps its state only).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace DxLibDLL {
	public static class DX {
		public const int DX_SCREEN_BACK = -2;
		public const int DX_PLAYTYPE_BACK = 1;
		public const int DX_PLAYTYPE_LOOP = 3;
		public const int DX_BLENDMODE_NOBLEND = 0;
		public const int DX_BLENDMODE_ALPHA = 1;
		public const int DX_INPUT_PAD1 = 1;
		public const int KEY_INPUT_ESCAPE = 0x01, KEY_INPUT_RETURN = 0x1C, KEY_INPUT_LSHIFT = 0x2A, KEY_INPUT_A = 0x1E,
			KEY_INPUT_S = 0x1F, KEY_INPUT_Z = 0x2C, KEY_INPUT_X = 0x2D, KEY_INPUT_C = 0x2E, KEY_INPUT_UP = 0xC8,
			KEY_INPUT_LEFT = 0xCB, KEY_INPUT_RIGHT = 0xCD, KEY_INPUT_DOWN = 0xD0;

		// Windows Forms keys and the KEY_INPUT_* code each stands for (the codes the project and Input use).
		static readonly Keys[] keys = { Keys.Escape, Keys.D1, Keys.D2, Keys.Q, Keys.W, Keys.E, Keys.R, Keys.T, Keys.Y, Keys.U, Keys.I,
			Keys.O, Keys.P, Keys.Return, Keys.A, Keys.S, Keys.D, Keys.ShiftKey, Keys.Z, Keys.X, Keys.C, Keys.Space, Keys.Up, Keys.Left,
			Keys.Right, Keys.Down };
		static readonly int[] codes = { 0x01, 0x02, 0x03, 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1C, 0x1E, 0x1F,
			0x20, 0x2A, 0x2C, 0x2D, 0x2E, 0x39, 0xC8, 0xCB, 0xCD, 0xD0 };
		// Keyboard-as-pad-1: arrows are down 1, left 2, right 4, up 8; Z X C A S D Q W Esc Space are buttons 1..10.
		static readonly int[] padkeys = { 0xD0, 0xCB, 0xCD, 0xC8, 0x2C, 0x2D, 0x2E, 0x1E, 0x1F, 0x20, 0x10, 0x11, 0x01, 0x39 };

		class Window : Form {
			protected override bool IsInputKey(Keys k) { return true; }
		}
		class Sound { public int playing, vol = 255; }

		static int windowed, closed;
		static string title = "";
		static Window form;
		static Bitmap back = new Bitmap(640, 480);
		static Graphics bg = Graphics.FromImage(back);
		static DX() {
			bg.InterpolationMode = InterpolationMode.NearestNeighbor;
			bg.PixelOffsetMode = PixelOffsetMode.Half;
		}
		static readonly bool[] hit = new bool[256];
		static readonly List<Bitmap> graphs = new List<Bitmap>();
		static readonly List<Sound> sounds = new List<Sound>();
		static int blend = 255, bright_r = 255, bright_g = 255, bright_b = 255;

		public static int SetGraphMode(int w, int h, int bits) { return 0; }
		public static int ChangeWindowMode(int flag) { windowed = flag; return 0; }
		public static int SetOutApplicationLogValidFlag(int flag) { return 0; }
		public static int SetWindowText(string text) { title = text; if (form != null) form.Text = text; return 0; }
		public static int SetBasicBlendFlag(int flag) { return 0; }
		public static int SetWindowSizeChangeEnableFlag(int flag) { return 0; }
		// Only accepts the key: no archive is opened here.
		public static int SetDXArchiveKeyString(string key) { return 0; }
		public static int SetDrawScreen(int screen) { return 0; }

		public static int DxLib_Init() {
			form = new Window();
			form.Text = title;
			form.ClientSize = new Size(640, 480);
			form.BackColor = Color.Black;
			if (windowed == 0) {
				form.FormBorderStyle = FormBorderStyle.None;
				form.Bounds = Screen.PrimaryScreen.Bounds;
				form.WindowState = FormWindowState.Maximized;
			}
			form.KeyDown += (o, e) => key(e.KeyCode, true);
			form.KeyUp += (o, e) => key(e.KeyCode, false);
			form.Deactivate += (o, e) => Array.Clear(hit, 0, hit.Length);
			form.Paint += (o, e) => show(e.Graphics);
			form.FormClosed += (o, e) => closed = 1;
			closed = 0;
			Array.Clear(hit, 0, hit.Length);
			form.Show();
			form.Activate();
			Application.DoEvents();
			return 0;
		}
		public static int DxLib_End() {
			if (form != null && closed == 0) {
				form.Close();
				Application.DoEvents();
			}
			form = null;
			return 0;
		}
		public static int ProcessMessage() {
			Application.DoEvents();
			return form == null || closed != 0 ? -1 : 0;
		}
		public static int ScreenFlip() {
			if (form != null && closed == 0) {
				using (Graphics fg = form.CreateGraphics()) show(fg);
			}
			return 0;
		}
		static void show(Graphics fg) {
			if (form.ClientSize.Width == 640 && form.ClientSize.Height == 480) fg.DrawImageUnscaled(back, 0, 0);
			else fg.DrawImage(back, form.ClientRectangle);
		}

		static void key(Keys k, bool down) {
			int i = Array.IndexOf(keys, k);
			if (i >= 0) hit[codes[i]] = down;
		}
		public static int CheckHitKey(int code) { return hit[code & 255] ? 1 : 0; }
		public static int GetJoypadInputState(int pad) {
			int bits = 0;
			if (pad != DX_INPUT_PAD1) return 0;
			for (int i = 0; i < padkeys.Length; i++) if (hit[padkeys[i]]) bits |= 1 << i;
			return bits;
		}

		// Images: handle n is graphs[n - 1]; 0 and -1 are never handles.
		static int add(Bitmap b) { graphs.Add(b); return graphs.Count; }
		static Bitmap graph(int h) { return h >= 1 && h <= graphs.Count ? graphs[h - 1] : null; }
		public static int LoadGraph(string file) {
			if (!File.Exists(file)) return -1;
			using (Bitmap b = new Bitmap(file)) return add(new Bitmap(b));
		}
		public static int DerivationGraph(int x, int y, int w, int h, int src) {
			Bitmap b = graph(src);
			if (b == null || w <= 0 || h <= 0) return -1;
			return add(b.Clone(new Rectangle(x, y, w, h), PixelFormat.Format32bppArgb));
		}
		public static int DeleteGraph(int h) {
			Bitmap b = graph(h);
			if (b == null) return -1;
			b.Dispose();
			graphs[h - 1] = null;
			return 0;
		}
		public static int GetGraphSize(int h, out int w, out int hh) {
			Bitmap b = graph(h);
			w = b == null ? 0 : b.Width;
			hh = b == null ? 0 : b.Height;
			return b == null ? -1 : 0;
		}

		public static uint GetColor(int r, int g, int b) { return (uint)((r & 255) << 16 | (g & 255) << 8 | (b & 255)); }
		public static int SetDrawBlendMode(int mode, int param) { blend = mode == DX_BLENDMODE_NOBLEND ? 255 : Math.Max(0, Math.Min(255, param)); return 0; }
		public static int SetDrawBright(int r, int g, int b) { bright_r = r; bright_g = g; bright_b = b; return 0; }
		public static int SetDrawArea(int x1, int y1, int x2, int y2) { bg.SetClip(new Rectangle(x1, y1, x2 - x1, y2 - y1)); return 0; }
		static Color color(uint c) {
			return Color.FromArgb(blend, (int)(c >> 16 & 255) * bright_r / 255, (int)(c >> 8 & 255) * bright_g / 255, (int)(c & 255) * bright_b / 255);
		}

		// Draws b with its top-left at the origin of the current transform, through blend and bright.
		static void put(Bitmap b, Rectangle dst, Rectangle src) {
			if (blend >= 255 && bright_r >= 255 && bright_g >= 255 && bright_b >= 255) {
				bg.DrawImage(b, dst, src, GraphicsUnit.Pixel);
				return;
			}
			ColorMatrix cm = new ColorMatrix();
			cm.Matrix00 = bright_r / 255f;
			cm.Matrix11 = bright_g / 255f;
			cm.Matrix22 = bright_b / 255f;
			cm.Matrix33 = blend / 255f;
			using (ImageAttributes ia = new ImageAttributes()) {
				ia.SetColorMatrix(cm);
				bg.DrawImage(b, dst, src.X, src.Y, src.Width, src.Height, GraphicsUnit.Pixel, ia);
			}
		}
		public static int DrawGraph(int x, int y, int h, int trans) {
			Bitmap b = graph(h);
			if (b != null) put(b, new Rectangle(x, y, b.Width, b.Height), new Rectangle(0, 0, b.Width, b.Height));
			return b == null ? -1 : 0;
		}
		public static int DrawTurnGraph(int x, int y, int h, int trans) { return DrawRectGraph(x, y, 0, 0, 1 << 20, 1 << 20, h, trans, 1); }
		// Centre at x,y; angle in radians.
		public static int DrawRotaGraph(int x, int y, double scale, double angle, int h, int trans, int turn) {
			Bitmap b = graph(h);
			if (b == null) return -1;
			if (scale == 0) return 0;
			GraphicsState st = bg.Save();
			bg.TranslateTransform(x, y);
			bg.RotateTransform((float)(angle * 180 / Math.PI));
			bg.ScaleTransform((float)scale * (turn != 0 ? -1 : 1), (float)scale);
			put(b, new Rectangle(-b.Width / 2, -b.Height / 2, b.Width, b.Height), new Rectangle(0, 0, b.Width, b.Height));
			bg.Restore(st);
			return 0;
		}
		public static int DrawRectGraph(int dx, int dy, int sx, int sy, int sw, int sh, int h, int trans, int turn) {
			Bitmap b = graph(h);
			if (b == null) return -1;
			Rectangle src = Rectangle.Intersect(new Rectangle(sx, sy, sw, sh), new Rectangle(0, 0, b.Width, b.Height));
			if (src.Width <= 0 || src.Height <= 0) return 0;
			GraphicsState st = bg.Save();
			bg.TranslateTransform(dx + (turn != 0 ? src.Width : 0), dy);
			bg.ScaleTransform(turn != 0 ? -1 : 1, 1);
			put(b, new Rectangle(0, 0, src.Width, src.Height), src);
			bg.Restore(st);
			return 0;
		}
		public static int DrawBox(int x1, int y1, int x2, int y2, uint c, int fill) {
			using (SolidBrush br = new SolidBrush(color(c))) {
				if (fill != 0) bg.FillRectangle(br, x1, y1, x2 - x1, y2 - y1);
				else using (Pen p = new Pen(br)) bg.DrawRectangle(p, x1, y1, x2 - x1 - 1, y2 - y1 - 1);
			}
			return 0;
		}
		public static int DrawTriangle(int x1, int y1, int x2, int y2, int x3, int y3, uint c, int fill) {
			Point[] pt = { new Point(x1, y1), new Point(x2, y2), new Point(x3, y3) };
			using (SolidBrush br = new SolidBrush(color(c))) {
				if (fill != 0) bg.FillPolygon(br, pt);
				else using (Pen p = new Pen(br)) bg.DrawPolygon(p, pt);
			}
			return 0;
		}

		// Fonts: the default face is one that draws Japanese here.
		static readonly List<Font> fonts = new List<Font>();
		public static int CreateFontToHandle(string name, int size, int thick) {
			fonts.Add(new Font(name ?? "IPAGothic", size, thick >= 6 ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel));
			return fonts.Count - 1;
		}
		public static int DrawStringToHandle(int x, int y, string str, uint c, int font) {
			using (SolidBrush br = new SolidBrush(color(c))) bg.DrawString(str, fonts[font], br, x, y, StringFormat.GenericTypographic);
			return 0;
		}

		// Sound: handle n is sounds[n - 1]; the file(s) must exist.
		static int addsound(bool ok) {
			if (!ok) return -1;
			sounds.Add(new Sound());
			return sounds.Count;
		}
		static Sound sound(int h) { return h >= 1 && h <= sounds.Count ? sounds[h - 1] : null; }
		public static int LoadSoundMem(string file) { return addsound(File.Exists(file)); }
		public static int LoadSoundMem2(string file1, string file2) { return addsound(File.Exists(file1) && File.Exists(file2)); }
		public static int PlaySoundMem(int h, int type) { return PlaySoundMem(h, type, 1); }
		public static int PlaySoundMem(int h, int type, int top) {
			Sound so = sound(h);
			if (so == null) return -1;
			so.playing = 1;
			return 0;
		}
		public static int StopSoundMem(int h) {
			Sound so = sound(h);
			if (so == null) return -1;
			so.playing = 0;
			return 0;
		}
		public static int DeleteSoundMem(int h) {
			if (sound(h) == null) return -1;
			sounds[h - 1] = null;
			return 0;
		}
		public static int CheckSoundMem(int h) { Sound so = sound(h); return so == null ? -1 : so.playing; }
		public static int ChangeVolumeSoundMem(int vol, int h) {
			Sound so = sound(h);
			if (so == null) return -1;
			so.vol = vol;
			return 0;
		}
	}
}
