using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DxLibDLL;
using Xunit;

// One test for each thing the program offers, run the way MainFrame joins the code.
public class PlayTests {
	// The screen question, then the window: full screen, a 640x480 window, or no window at all.
	[Theory]
	[InlineData("Yes")]
	[InlineData("No")]
	[InlineData("Cancel")]
	public void start_asks_for_the_screen_then_opens_the_window(string answer) {
		Game.folder();
		// As a fresh process: no window open, and the library's full-screen default.
		DX.DxLib_End();
		DX.ChangeWindowMode(0);
		Form window = null;
		string title = null;
		bool full = false;
		Size size = Size.Empty;
		Timer t = new Timer();
		t.Interval = 50;
		t.Tick += (o, e) => {
			foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) {
				if (f.GetType().Name == "MessageBoxForm") {
					f.Controls.OfType<Button>().First(b => b.Text == answer).PerformClick();
				} else if (window == null) {
					window = f;
					title = f.Text;
					size = f.ClientSize;
					full = f.FormBorderStyle == FormBorderStyle.None && f.ClientSize == Screen.PrimaryScreen.Bounds.Size;
					// Esc ends the main loop in the window; closing the full screen ends it too.
					if (answer == "No") {
						Game.down(f, Keys.Escape, true);
					} else {
						f.Close();
					}
				}
			}
		};
		t.Start();
		typeof(MainFrame).Assembly.GetType("syobon2.Start").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
		t.Stop();
		if (answer == "Cancel") {
			Assert.Null(window);
			return;
		}
		Assert.EndsWith("体験版", title);
		Assert.Equal(answer == "Yes", full);
		if (answer == "No") {
			Assert.Equal(new Size(640, 480), size);
		}
		Assert.True(window.IsDisposed);
	}

	// The logo fades in, the chime plays at 45, a key skips to the fade-out, and the demo begins.
	[Fact]
	public void logo_chimes_and_a_key_skips_to_the_title_demo() {
		Game gm = new Game();
		Summary s = gm.s;
		Assert.Equal(s.LOGO, s.gametype);
		gm.frames(1);
		Assert.Contains(s.efg.ef, e => e.on != 0 && e.type == s.efg.FADE_IN);
		gm.frames(46);
		Assert.Equal(1, DX.CheckSoundMem(s.so.se_box[84]));
		gm.key(Keys.X);
		Assert.Contains(s.efg.ef, e => e.on != 0 && e.type == s.efg.FADE_OUT);
		Assert.True(gm.until(() => s.gametype == s.TITLEPUSH, 60));
	}

	// The title demo builds stage 99, plays it by itself to the goal, loops, and a key opens the menu.
	[Fact]
	public void title_demo_plays_stage_99_by_itself_until_a_key() {
		Game gm = new Game();
		Summary s = gm.s;
		Assert.True(gm.until(() => s.gametype == s.TITLEPUSH, 300));
		gm.frames(1);
		Assert.Equal(99, s.stage);
		Assert.Equal(1, s.pl.autoplay);
		Assert.True(gm.until(() => s.pl.goaltm >= 0, 1300));
		Assert.True(s.pl.x > 3300);
		Assert.True(gm.until(() => s.pl.x < 200, 1000));
		gm.frames(200);
		Assert.True(s.pl.x > 300);
		gm.key(Keys.Up);
		Assert.Equal(s.TITLE, s.gametype);
	}

	// The title menu: Start fades to the world map, Option opens the options.
	[Fact]
	public void title_menu_starts_the_map_or_opens_the_options() {
		Game gm = new Game();
		Summary s = gm.s;
		gm.to_title();
		gm.key(Keys.Z);
		Assert.Contains(s.efg.ef, e => e.on != 0 && e.type == s.efg.FADE_OUT);
		Assert.True(gm.until(() => s.gametype == s.WORLDMAP, 80));

		gm = new Game();
		gm.to_option();
		Assert.Equal(gm.s.OPTION, gm.s.gametype);
	}

	// Options: volumes step by 10 and wrap, the draw count wraps 1..3, the music volume is applied
	// at once, Key config opens it, and going back to the title saves the settings.
	[Fact]
	public void options_change_and_save_the_settings() {
		Game gm = new Game();
		Summary s = gm.s;
		gm.to_option();
		gm.key(Keys.Right);
		Assert.Equal(0, s.bgm_vol);
		gm.key(Keys.Left);
		gm.key(Keys.Left);
		Assert.Equal(90, s.bgm_vol);
		Assert.Equal(255 * 90 / 100, Game.volume(s.so.bgm_box[0]));
		gm.key(Keys.Down);
		gm.key(Keys.Left);
		Assert.Equal(90, s.se_vol);
		gm.key(Keys.Down);
		gm.key(Keys.Right);
		gm.key(Keys.Right);
		Assert.Equal(3, s.draw_count_max);
		gm.key(Keys.Right);
		Assert.Equal(1, s.draw_count_max);
		gm.key(Keys.X);
		gm.key(Keys.Z);
		Assert.True(gm.until(() => s.gametype == s.TITLE, 60));
		byte[] save = File.ReadAllBytes("system/savedata.dat");
		Assert.Equal(90, save[1]);
		Assert.Equal(90, save[2]);

		gm = new Game();
		gm.to_option();
		gm.key(Keys.Up);
		gm.key(Keys.Up);
		gm.key(Keys.Z);
		Assert.True(gm.until(() => gm.s.gametype == gm.s.KEYCONFIG, 60));
	}

	// Key config: the pad number wraps, a pad button rebinds a row and then acts as that key,
	// AUTODUSH toggles, 初期化 restores the defaults, and back returns to the options.
	[Fact]
	public void key_config_rebinds_a_pad_button() {
		Game gm = new Game();
		Summary s = gm.s;
		Input input = gm.input;
		gm.to_option();
		gm.key(Keys.Up);
		gm.key(Keys.Up);
		gm.key(Keys.Z);
		Assert.True(gm.until(() => s.gametype == s.KEYCONFIG, 60));
		gm.frames(20);
		gm.key(Keys.Left);
		Assert.Equal(4, s.pad_num);
		gm.key(Keys.Right);
		Assert.Equal(1, s.pad_num);
		gm.key(Keys.Down);
		// D is button 9 of pad 1 (the keyboard stands in for the pad).
		gm.key(Keys.D);
		Assert.Equal(512, input.input_save_box[0][0]);
		Assert.Equal(2, s.meg.me[0].cursor_select);
		gm.key(Keys.Down);
		gm.key(Keys.Down);
		gm.key(Keys.Down);
		gm.key(Keys.Right);
		Assert.Equal(0, s.autodush);
		gm.key(Keys.Down);
		gm.key(Keys.Down);
		// The new binding confirms "back".
		gm.key(Keys.D);
		Assert.True(gm.until(() => s.gametype == s.OPTION, 60));
		gm.frames(20);
		gm.key(Keys.Up);
		gm.key(Keys.Up);
		gm.key(Keys.Z);
		Assert.True(gm.until(() => s.gametype == s.KEYCONFIG, 60));
		gm.frames(20);
		gm.key(Keys.Up);
		gm.key(Keys.Up);
		gm.key(Keys.Z);
		Assert.Equal(new[] { 16, 32, 64, 128 }, input.input_save_box.Select(b => b[0]).ToArray());
		Assert.Equal(1, s.autodush);
		gm.key(Keys.Down);
		gm.key(Keys.Z);
		Assert.True(gm.until(() => s.gametype == s.OPTION, 60));
	}

	// The world map: the walker moves one point a press, only to unlocked points, point 10
	// refuses entry, and confirm enters the stage of the point.
	[Fact]
	public void world_map_walks_to_unlocked_points_and_enters_stages() {
		Game gm = new Game();
		Summary s = gm.s;
		gm.to_title();
		gm.key(Keys.Z);
		Assert.True(gm.until(() => s.gametype == s.WORLDMAP, 80));
		gm.frames(70);
		gm.key(Keys.Right);
		gm.frames(60);
		Assert.Equal(1, s.an.movepoint);
		s.clear_stage = 1;
		gm.frames(60);
		Assert.Equal(1, s.an.movepoint);
		gm.key(Keys.Right);
		gm.frames(60);
		Assert.Equal(2, s.an.movepoint);
		Assert.Equal(new[] { 370F, 300F }, new[] { s.an.free2[0], s.an.free2[1] });
		gm.key(Keys.Right);
		gm.frames(60);
		Assert.Equal(2, s.an.movepoint);
		s.an.movepoint = 10;
		gm.key(Keys.Z);
		gm.frames(70);
		Assert.Equal(s.WORLDMAP, s.gametype);
		s.an.movepoint = 2;
		gm.key(Keys.Left);
		gm.frames(60);
		Assert.Equal(1, s.an.movepoint);
		s.clear_stage = 5;
		gm.key(Keys.Right);
		gm.frames(60);
		Assert.Equal(2, s.an.movepoint);
		gm.key(Keys.Z);
		Assert.True(gm.until(() => s.gametype == s.ACTION, 70));
		Assert.Equal(2, s.stage);
	}

	// Stage 1 played from the map: the player runs and jumps past walkers and pits, the camera
	// follows, and the goal walks the player off and returns to the map with the next point open and
	// the game saved.
	[Fact]
	public void stage_1_plays_to_its_goal() {
		Game gm = new Game();
		Summary s = gm.s;
		gm.enter(1);
		Assert.Equal(s.ACTION, s.gametype);
		Assert.True(gm.run_right(3100, 3000), "died at " + s.pl.x + "," + s.pl.y);
		Assert.True(s.pl.goaltm >= 0);
		Assert.True(s.cam.x > 2500);
		Assert.True(gm.until(() => s.gametype == s.WORLDMAP, 400));
		Assert.Equal(1, s.clear_stage);
		Assert.Equal(1, File.ReadAllBytes("system/savedata.dat")[40]);
	}

	// In the trial, stage 2's goal shows the trial-clear picture instead of unlocking more, and a
	// key returns to the logo.
	[Fact]
	public void trial_ends_at_stage_2s_goal() {
		Game gm = new Game();
		Summary s = gm.s;
		s.clear_stage = 1;
		gm.enter(2);
		s.pl.x = 2900;
		s.pl.y = 300;
		Assert.True(gm.run_right(3300, 600));
		Assert.True(gm.until(() => s.gametype == s.TRIALCLEARLOGO, 400));
		Assert.Equal(1, s.clear_stage);
		gm.frames(100);
		gm.key(Keys.Z);
		Assert.True(gm.until(() => s.gametype == s.LOGO, 120));
		Assert.Equal(1, s.clear_stage);
	}

	// Down on a warp pot sinks the player and moves to floor 1 (stages 1, 3 and 6).
	[Theory]
	[InlineData(1, 1)]
	[InlineData(4, 3)]
	[InlineData(8, 6)]
	public void warp_pot_moves_to_floor_1(int movepoint, int stage) {
		Game gm = new Game();
		Summary s = gm.s;
		gm.enter(movepoint);
		Enemy pot = gm.find(s.eng.WARPBOX);
		s.pl.x = pot.x;
		s.pl.y = pot.y - 60;
		gm.frames(40);
		gm.key(Keys.Down);
		Assert.Equal(0, s.pl.on);
		Assert.True(gm.until(() => s.floor == 1, 150));
		Assert.Equal(stage, s.stage);
		Assert.Equal(1, s.pl.on);
	}

	// The pause menu dims the game; resume, retry (a life spent and saved) and back to title.
	[Fact]
	public void pause_menu_resumes_retries_and_leaves() {
		Game gm = new Game();
		Summary s = gm.s;
		gm.enter(1);
		gm.key(Keys.Return);
		Assert.Equal(s.STARTMENU, s.gametype);
		gm.key(Keys.Return);
		Assert.Equal(s.ACTION, s.gametype);
		gm.key(Keys.Return);
		gm.key(Keys.Down);
		gm.key(Keys.Z);
		Assert.Equal(1, s.life);
		Assert.Equal(1, File.ReadAllBytes("system/savedata.dat")[42]);
		Assert.True(gm.until(() => s.gametype == s.ACTION, 70));
		gm.frames(81);
		gm.key(Keys.Return);
		gm.key(Keys.Down);
		gm.key(Keys.Down);
		gm.key(Keys.Z);
		Assert.True(gm.until(() => s.gametype == s.TITLEPUSH, 70));
	}

	// Settings, key bindings, progress and life are saved and read back at the next start; a
	// missing file is made.
	[Fact]
	public void save_file_is_made_and_read_back() {
		Game gm = new Game();
		Summary s = gm.s;
		Assert.True(File.Exists("system/savedata.dat"));
		s.bgm_vol = 40;
		s.se_vol = 70;
		s.draw_count_max = 2;
		s.pad_num = 3;
		s.autodush = 0;
		gm.input.input_save_box[1][0] = 1024;
		s.clear_stage = 1;
		s.life = -3;
		s.save.filesave();
		Game next = Game.again(gm.dir);
		Summary n = next.s;
		Assert.Equal(new[] { 40, 70, 2, 3, 0, 1024, 1, -3 }, new[] { n.bgm_vol, n.se_vol, n.draw_count_max, n.pad_num, n.autodush, next.input.input_save_box[1][0], n.clear_stage, n.life });
	}

	// The staff roll scrolls, a key speeds it to the end, THE END shows, and a key returns to the
	// logo.
	[Fact]
	public void staff_roll_then_the_end_then_the_logo() {
		Game gm = new Game();
		Summary s = gm.s;
		s.waitact(17);
		gm.frames(30);
		Effect roll = s.efg.ef.First(e => e.on != 0 && e.type == s.efg.STAFFROLE);
		float y = roll.y;
		gm.frames(30);
		Assert.True(roll.y < y);
		gm.key(Keys.X);
		gm.frames(5);
		gm.key(Keys.X);
		Assert.True(gm.until(() => s.gametype == s.CLEARLOGO, 250));
		gm.frames(100);
		gm.key(Keys.Z);
		Assert.True(gm.until(() => s.gametype == s.LOGO, 120));
	}

	// Music per screen and sound effects go through the library with the chosen volumes.
	[Fact]
	public void music_and_effects_play_at_the_chosen_volumes() {
		Game gm = new Game();
		Summary s = gm.s;
		string[] se = (string[])Game.field(s.so, "se_name");
		for (int i = 0; i < se.Length; i++) {
			Assert.True(se[i] == "" || s.so.se_box[i] != -1, se[i]);
		}
		foreach (string[] b in (string[][])Game.field(s.so, "bgm_name")) {
			Assert.True(b[0] == "" || s.so.load_sound2(b[0], b[1]) != -1, b[0]);
		}
		s.bgm_vol = 60;
		s.se_vol = 50;
		Assert.True(gm.until(() => s.gametype == s.TITLEPUSH, 300));
		Assert.True(gm.until(() => DX.CheckSoundMem(s.so.bgm_box[0]) == 1, 70));
		Assert.Equal(8, s.so.load_num[0]);
		Assert.Equal(255 * 60 / 100, Game.volume(s.so.bgm_box[0]));
		s.waitact(4);
		gm.frames(2);
		Assert.True(gm.until(() => DX.CheckSoundMem(s.so.bgm_box[0]) == 1, 70));
		Assert.Equal(7, s.so.load_num[0]);
		gm.enter(1);
		Assert.True(gm.until(() => DX.CheckSoundMem(s.so.bgm_box[0]) == 1, 120));
		Assert.Equal(1, s.so.load_num[0]);
		gm.frames(40);
		gm.key(Keys.X);
		Assert.Equal(1, DX.CheckSoundMem(s.so.se_box[0]));
		Assert.Equal((int)(255F * 50 * 50 / 100 / 100), Game.volume(s.so.se_box[0]));
	}

	// Each boss stage, entered behind the trial as the map does: the intro and its hints, then
	// the fight: BOSS1 back to the map, BOSS2 into the race and its goal, BOSS3 into the command
	// battle, the last boss into the shooting stage and, beaten, the staff roll.
	[Theory]
	[InlineData(3, 10)]
	[InlineData(6, 11)]
	[InlineData(9, 14)]
	[InlineData(11, 18)]
	public void boss_stages_run_their_intros_and_fights(int movepoint, int hint) {
		Game gm = new Game();
		Summary s = gm.s;
		gm.enter(movepoint);
		if (movepoint == 3) {
			Assert.True(gm.play_until(() => s.pl.autoplay == 0 && s.stagestartwait == 0 && gm.hints.Count > 0, 900));
			s.muteki_flag = 1;
			Enemy boss = gm.find(s.eng.BOSS1);
			for (int t = 0; t < 9000 && boss.on != 0 && boss.hp > 0; t++) {
				Enemy ball = s.eng.en.FirstOrDefault(e => e.on != 0 && e.type == s.eng.IRONBALL && e.free[0] == 0 && e.earthflag == 1);
				Enemy aim = s.pl.player_have == 0 ? ball : boss;
				float dx = aim == null ? 0 : aim.x - s.pl.x;
				bool throwing = s.pl.player_have != 0 && Math.Abs(dx) >= 70 && Math.Abs(dx) <= 110;
				bool picking = s.pl.player_have == 0 && aim != null && Math.Abs(dx) <= 20;
				int dir = aim == null || throwing || picking ? 0 : s.pl.player_have != 0 && Math.Abs(dx) < 70 ? -Math.Sign(dx) : Math.Sign(dx);
				Game.down(Keys.Right, dir > 0);
				Game.down(Keys.Left, dir < 0);
				if (throwing) {
					Game.down(dx > 0 ? Keys.Right : Keys.Left, true);
					gm.play(1);
					Game.down(Keys.Right, false);
					Game.down(Keys.Left, false);
				}
				if (throwing || picking) {
					gm.key(Keys.C, 1);
				} else {
					gm.play(1);
				}
			}
			Game.down(Keys.Right, false);
			Game.down(Keys.Left, false);
			Assert.True(gm.until(() => s.gametype == s.WORLDMAP, 1200));
		}
		if (movepoint == 6) {
			Assert.True(gm.play_until(() => s.stage == 8 && s.floor == 1, 2000));
			Assert.Contains(12, gm.hints);
			Enemy boss = gm.find(s.eng.BOSS2);
			Assert.True(gm.play_until(() => boss.tm >= 230, 600));
			Assert.True(gm.run_right(6000, 6000));
			Assert.True(s.pl.goaltm >= 0);
			Assert.True(gm.until(() => s.gametype == s.WORLDMAP, 600));
		}
		if (movepoint == 9) {
			Assert.True(gm.play_until(() => s.gametype == s.BATTLE, 1500));
			Assert.Contains(15, gm.hints);
		}
		if (movepoint == 11) {
			Assert.True(gm.play_until(() => s.stage == 10 && s.floor == 1, 1500));
			Assert.Contains(19, gm.hints);
			Assert.Equal(s.pl.SHOOTING, s.pl.type);
			Assert.True(gm.play_until(() => s.pl.autoplay == 0, 400));
			s.muteki_flag = 1;
			Game.down(Keys.Z, true);
			for (int t = 0; t < 12000 && gm.find(s.eng.LASTBOSS) != null; t++) {
				Enemy boss = gm.find(s.eng.LASTBOSS);
				Game.down(Keys.Down, boss.y - s.pl.y > 6);
				Game.down(Keys.Up, boss.y - s.pl.y < -6);
				Game.down(Keys.Left, s.pl.x > 200);
				Game.down(Keys.Right, s.pl.x < 120);
				gm.play(1);
			}
			foreach (Keys k in new[] { Keys.Z, Keys.Up, Keys.Down, Keys.Left, Keys.Right }) {
				Game.down(k, false);
			}
			s.muteki_flag = 0;
			Assert.True(gm.until(() => s.gametype == s.STAFFROLE, 1500));
		}
		Assert.Equal(hint, gm.hints[0]);
	}

	// The command battle: commands per character, the turn plays with HP and messages, a loss
	// restarts the battle, a win shows the banner.
	[Fact]
	public void command_battle_plays_turns_restarts_on_a_loss_and_shows_a_win() {
		Game gm = new Game();
		Summary s = gm.s;
		Another an = s.an;
		s.waitact(10);
		Assert.Equal(s.BATTLE, s.gametype);
		gm.frames(61);
		// Elly hides, helper 1 guards (かばう), helper 2 attacks.
		gm.key(Keys.Down);
		gm.key(Keys.Down);
		gm.key(Keys.Z);
		gm.key(Keys.Down);
		gm.key(Keys.Z);
		gm.key(Keys.Z);
		Assert.Equal(new[] { 2, 4, 0, 0 }, an.bchara_act);
		Assert.Equal(1, an.battlestart);
		Assert.True(gm.until(() => an.bchara_hp[3] < 6650, 400));
		Assert.True(gm.until(() => an.battlestart == 0, 1000));
		Assert.Equal(1, an.bturn);
		Assert.Equal(1, an.bchara_hp[0]);
		Assert.True(an.bchara_hp[1] < 1024);
		// Everyone attacks; the boss gathers power this turn, then next turn its flare falls on
		// Elly, who has 1 HP.
		for (int turn = 0; turn < 2 && an.battlestart == 0; turn++) {
			gm.key(Keys.Z);
			gm.key(Keys.Z);
			gm.key(Keys.Z);
			Assert.True(gm.until(() => an.battlestart != 1, 1500));
		}
		Assert.Equal(2, an.battlestart);
		Assert.True(gm.until(() => an.battlestart == 0 && an.bturn == 0 && an.bchara_hp[0] == 1, 300));
		Assert.Equal(s.BATTLE, s.gametype);
		gm.frames(61);
		an.bchara_hp[3] = 1;
		gm.key(Keys.Z);
		gm.key(Keys.Z);
		gm.key(Keys.Z);
		Assert.True(gm.until(() => an.battlestart == 3, 400));
		Assert.True(gm.until(() => an.tm > 60, 100));
		Assert.Equal(s.BATTLE, s.gametype);
	}
}
