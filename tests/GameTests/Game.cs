using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DxLibDLL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the program as MainFrame joins it, a frame at a time, in the library's window. Each game
// runs in a fresh folder that holds a copy of gamedata/ and an empty system/.
public class Game {
	static string top = find_top();
	public string dir;
	public MainFrame mf;
	public Summary s;
	public Input input;
	// The hints shown while play ran.
	public System.Collections.Generic.List<int> hints = new System.Collections.Generic.List<int>();

	public Game() : this(folder()) {
	}
	// The next start of the program in the same folder.
	public static Game again(string dir) {
		return new Game(dir);
	}
	Game(string dir) {
		this.dir = dir;
		Directory.SetCurrentDirectory(dir);
		DX.DxLib_End();
		DX.ChangeWindowMode(1);
		DX.DxLib_Init();
		mf = new MainFrame();
		s = (Summary)field(mf, "s");
		input = (Input)field(mf, "input");
		// What strun does before its loop.
		s.an.init();
		s.save.fileload();
	}

	// A fresh working folder, made current.
	public static string folder() {
		string dir = Path.Combine(Path.GetTempPath(), "gametest" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "system"));
		foreach (string f in Directory.GetFiles(Path.Combine(top, "gamedata"), "*", SearchOption.AllDirectories)) {
			string to = Path.Combine(dir, f.Substring(top.Length + 1));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		Directory.SetCurrentDirectory(dir);
		return dir;
	}
	static string find_top() {
		string d = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
		while (!Directory.Exists(Path.Combine(d, "gamedata"))) {
			d = Path.GetDirectoryName(d);
		}
		return d;
	}
	public static object field(object o, string name) {
		BindingFlags b = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		Type t = o as Type ?? o.GetType();
		return t.GetField(name, b).GetValue(o is Type ? null : o);
	}
	// The volume the library holds for a sound handle.
	public static int volume(int h) {
		object so = ((IList)field(typeof(DX), "sounds"))[h - 1];
		return (int)so.GetType().GetField("vol").GetValue(so);
	}

	public void frames(int n) {
		for (int i = 0; i < n; i++) {
			mf.run();
			mf.draw();
		}
	}
	// Runs frames until the condition holds, at most max of them.
	public bool until(Func<bool> ok, int max) {
		for (int i = 0; i < max && !ok(); i++) {
			frames(1);
		}
		return ok();
	}
	// Runs frames as frames does, but a hint that waits for a key gets one.
	public void play(int n) {
		for (int i = 0; i < n; i++) {
			frames(1);
			if (s.hint_wait == 9999) {
				hints.Add(s.hint_type);
			}
			if (s.hint_wait >= 0 && 10000 - s.hint_wait == 24) {
				bool held = DX.CheckHitKey(DX.KEY_INPUT_Z) != 0;
				down(Keys.Z, false);
				frames(1);
				key(Keys.Z, 1);
				down(Keys.Z, held);
			}
		}
	}
	public bool play_until(Func<bool> ok, int max) {
		for (int i = 0; i < max && !ok(); i++) {
			play(1);
		}
		return ok();
	}
	// Runs right toward x, jumping when something hostile is just ahead or the way is blocked; stops
	// at x, at a goal or at a death.
	public bool run_right(int x, int max) {
		down(Keys.Right, true);
		down(Keys.Z, true);
		float lastx = s.pl.x;
		int still = 0;
		for (int i = 0; i < max && s.pl.x < x && s.pl.on != 0 && s.pl.goaltm < 0; i++) {
			still = s.pl.x - lastx < 0.5F ? still + 1 : 0;
			lastx = s.pl.x;
			bool jump = still > 8;
			bool ground = false;
			foreach (Earth e in s.eg.ea) {
				if (e.on != 0 && e.x <= s.pl.x + 30 && e.x + e.w >= s.pl.x + 30 && e.y >= s.pl.y) {
					ground = true;
				}
			}
			jump |= !ground;
			foreach (Enemy e in s.eng.en) {
				if (e.on != 0 && (e.traptype == 0 || e.traptype == 1999) && (e.blockflag == 0 || e.blockflag == 3) && e.x + e.w / 2 > s.pl.x - 10 && e.x - e.w / 2 - s.pl.x < 70 && Math.Abs(e.y - s.pl.y) < 80) {
					jump = true;
				}
			}
			if (jump && s.pl.earthflag == 1) {
				down(Keys.X, true);
				play(12);
				down(Keys.X, false);
				still = 0;
			}
			play(1);
		}
		down(Keys.Right, false);
		down(Keys.Z, false);
		return s.pl.on != 0;
	}
	// A key goes down in the window, is held for some frames, and goes up.
	public void key(Keys k, int hold = 2) {
		down(k, true);
		frames(hold);
		down(k, false);
		frames(1);
	}
	public static void down(Keys k, bool on) {
		down(Application.OpenForms[Application.OpenForms.Count - 1], k, on);
	}
	public static void down(Form f, Keys k, bool on) {
		typeof(Control).GetMethod(on ? "OnKeyDown" : "OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { new KeyEventArgs(k) });
	}

	// From the logo through the title demo to the title menu.
	public void to_title() {
		Assert.True(until(() => s.gametype == s.TITLEPUSH, 300));
		frames(2);
		key(Keys.Z);
		Assert.Equal(s.TITLE, s.gametype);
		frames(20);
	}
	// From the title menu to the options.
	public void to_option() {
		to_title();
		key(Keys.Down);
		key(Keys.Z);
		Assert.True(until(() => s.gametype == s.OPTION, 60));
		frames(20);
	}
	// Enters a map point the way the map does, and waits until the player can move.
	public void enter(int movepoint) {
		s.an.movepoint = movepoint;
		s.waitact(11);
		frames(81);
	}
	public Enemy find(int type) {
		foreach (Enemy e in s.eng.en) {
			if (e.on != 0 && e.type == type) {
				return e;
			}
		}
		return null;
	}
}
