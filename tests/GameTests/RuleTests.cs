using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DxLibDLL;
using Xunit;

// The rules those rest on: Misc's angles and random ranges, Input's channels and lock,
// MainCanvas's placement, the background, and the stages' build, restart and play rules.
public class RuleTests {
	// sin_r is -r·sin in degrees (y grows downward), and stepping along search's heading reaches
	// the target, as the map walker and the aimed shots do.
	[Fact]
	public void angles_are_degrees_with_y_down_and_search_aims_at_the_target() {
		Misc m = new Misc();
		m.init();
		Assert.Equal(-10F, m.sin_r(10, 90), 3);
		Assert.Equal(10F, m.cos_r(10, 0), 3);
		float x = 120, y = 380;
		float th = m.search(x, y, 370, 300), len = m.length(x, y, 370, 300);
		Assert.Equal(262.5F, len, 1);
		for (int i = 0; i < 43; i++) {
			x += m.cos_r(len, th) / 43;
			y += m.sin_r(len, th) / 43;
		}
		Assert.Equal(370F, x, 2);
		Assert.Equal(300F, y, 2);
		// Snow heading 225 degrees falls down and to the left.
		Assert.True(m.sin_r(1, 225) > 0 && m.cos_r(1, 225) < 0);
	}

	// rand(n) and rand2(n) include both ends: rand(1) picks either of two sprites.
	[Fact]
	public void random_ranges_include_both_ends() {
		Misc m = new Misc();
		m.init();
		int[] r = Enumerable.Range(0, 400).Select(i => m.rand(1)).ToArray();
		int[] r2 = Enumerable.Range(0, 400).Select(i => m.rand2(2)).ToArray();
		Assert.Equal(new[] { 0, 1 }, r.Distinct().OrderBy(v => v).ToArray());
		Assert.Equal(new[] { -2, -1, 0, 1, 2 }, r2.Distinct().OrderBy(v => v).ToArray());
		float f = m.rand2(0.4F);
		Assert.InRange(f, -0.4F, 0.4F);
		Assert.Equal("  12", m.add_space_str("12", 4));
		Assert.Equal(1 << 24, m.pow_n(2, 24));
	}

	// A key reads as new only on its first frame and counts its frames while held; the pad button
	// bound to a key acts as it, a new pad button is flagged once, and input_wait hides everything.
	[Fact]
	public void input_reads_new_presses_hold_time_pad_bindings_and_the_lock() {
		Game gm = new Game();
		Input input = gm.input;
		Game.down(Keys.Z, true);
		input.run();
		Assert.Equal(new[] { 1, 1, 1 }, new[] { input.rinput(0, 4), input.rinput(1, 4), input.rinput(2, 4) });
		Assert.Equal(1, input.key_all_on_box);
		Assert.Equal(0, input.joypad_flag);
		input.run();
		Assert.Equal(new[] { 1, 0, 2 }, new[] { input.rinput(0, 4), input.rinput(1, 4), input.rinput(2, 4) });
		Assert.Equal(0, input.key_all_on_box);
		Game.down(Keys.Z, false);
		input.run();
		Assert.Equal(0, input.rinput(0, 4));
		// D is button 9 of pad 1 and no keyboard key of the game's.
		input.input_save_box[3][0] = 512;
		Game.down(Keys.D, true);
		input.run();
		Assert.Equal(1, input.rinput(1, 7));
		Assert.Equal(1, input.joypad_flag);
		input.wait(2);
		input.run();
		Assert.Equal(0, input.rinput(0, 7));
		input.run();
		input.run();
		Assert.Equal(new[] { 1, 0 }, new[] { input.rinput(0, 7), input.rinput(1, 7) });
		Game.down(Keys.D, false);
		gm.s.pad_num = 2;
		Game.down(Keys.Z, true);
		input.run();
		Assert.Equal(0, input.key_box1);
		Game.down(Keys.Z, false);
	}

	Color pixel(int x, int y) {
		return ((Bitmap)Game.field(typeof(DX), "back")).GetPixel(x, y);
	}
	// MainCanvas places images centred, by the top-left, and a part of one where it lies in the image,
	// mirrored in place when turned; the clip area, the alpha and the shake apply to what follows.
	[Fact]
	public void canvas_places_images_parts_clips_and_shakes() {
		Game gm = new Game();
		MainCanvas g = (MainCanvas)Game.field(gm.mf, "g");
		// Four 10-px columns: red, green, blue, white.
		using (Bitmap b = new Bitmap(40, 20)) {
			Color[] c = { Color.Red, Color.Lime, Color.Blue, Color.White };
			for (int x = 0; x < 40; x++) {
				for (int y = 0; y < 20; y++) {
					b.SetPixel(x, y, c[x / 10]);
				}
			}
			b.Save("cols.png");
		}
		int h = g.load_image("cols.png");
		Assert.Equal(-1, g.load_image("none.png"));
		g.sc(0);
		g.drawRect(0, 0, 640, 480);
		g.drawImage(h, 100, 100);
		Assert.Equal(Color.Red.ToArgb(), pixel(81, 91).ToArgb());
		Assert.Equal(Color.White.ToArgb(), pixel(118, 109).ToArgb());
		g.drawImage2(h, 200, 100);
		Assert.Equal(Color.Red.ToArgb(), pixel(200, 100).ToArgb());
		g.drawrectImage(h, 300, 100, 10, 0, 30, 10);
		Assert.Equal(Color.Lime.ToArgb(), pixel(311, 101).ToArgb());
		Assert.Equal(Color.Black.ToArgb(), pixel(305, 101).ToArgb());
		g.turn();
		g.drawrectImage(h, 300, 200, 20, 0, 40, 20);
		g.turnre();
		Assert.Equal(Color.White.ToArgb(), pixel(321, 201).ToArgb());
		Assert.Equal(Color.Blue.ToArgb(), pixel(338, 201).ToArgb());
		g.setdrawarea(0, 50, 640, 60);
		g.sc(255);
		g.drawRect(0, 0, 640, 480);
		g.setdrawarea(0, 0, 640, 480);
		Assert.Equal(Color.White.ToArgb(), pixel(500, 55).ToArgb());
		Assert.Equal(Color.Black.ToArgb(), pixel(500, 61).ToArgb());
		g.setClear(128);
		g.drawRect(500, 300, 10, 10, 1, 1);
		g.setClearre();
		Assert.InRange(pixel(500, 300).R, 120, 136);
		Assert.Equal(Color.Black.ToArgb(), pixel(506, 300).ToArgb());
		g.swing_set(1, 12, 60);
		g.run();
		g.sc(0);
		g.drawRect(0, 0, 640, 480);
		g.sc(255);
		g.drawRect(400, 400, 1, 1);
		g.run();
		g.run();
		Assert.Equal(0, pixel(400, 400).R);
	}

	// The background paints the whole screen, which nothing else clears during play.
	[Fact]
	public void background_paints_the_whole_screen() {
		Game gm = new Game();
		MainCanvas g = (MainCanvas)Game.field(gm.mf, "g");
		gm.enter(1);
		g.sc(255, 0, 255);
		g.drawRect(0, 0, 640, 480);
		gm.s.bgg.draw();
		Bitmap back = (Bitmap)Game.field(typeof(DX), "back");
		for (int x = 0; x < 640; x += 7) {
			for (int y = 0; y < 480; y += 7) {
				Assert.NotEqual(Color.Magenta.ToArgb(), back.GetPixel(x, y).ToArgb());
			}
		}
	}

	// Every stage with a goal keeps it where the camera shows it and walks the player off on ground.
	[Theory]
	[InlineData(1, 0)]
	[InlineData(1, 1)]
	[InlineData(2, 0)]
	[InlineData(3, 1)]
	[InlineData(4, 1)]
	[InlineData(5, 0)]
	[InlineData(6, 1)]
	[InlineData(8, 1)]
	[InlineData(99, 0)]
	public void goals_stand_in_view_with_ground_to_walk_off(int stage, int floor) {
		Game gm = new Game();
		Summary s = gm.s;
		s.stage = stage;
		s.floor = floor;
		s.st.stagestart();
		Enemy goal = gm.find(s.eng.GOALFLAG);
		Assert.True(goal.x <= s.stage_length + 260);
		for (int x = (int)goal.x - 40; x <= goal.x + 450; x += 10) {
			Assert.Contains(s.eg.ea, e => e.on != 0 && e.type == 0 && e.x <= x && e.x + e.w >= x);
		}
	}

	// Landing on a walker stomps it; a walker running into the player kills the player, and the
	// restart rebuilds the stage without doubling it.
	[Fact]
	public void stomping_a_walker_and_being_touched_by_one() {
		Game gm = new Game();
		Summary s = gm.s;
		gm.enter(1);
		int zien = s.eng.enc(300, 360, s.eng.ZIEN, 0);
		s.pl.x = 300;
		s.pl.y = 250;
		gm.frames(30);
		Assert.Equal(0, s.eng.en[zien].on);
		Assert.Equal(1, s.pl.on);
		Assert.True(gm.until(() => s.pl.earthflag == 1, 100));
		int objects = s.eng.en.Count(e => e.on != 0) + s.eg.bl.Count(b => b.on != 0);
		s.eng.enc(340, 360, s.eng.ZIEN, 0);
		Assert.True(gm.until(() => s.pl.on == 0, 120));
		Assert.Equal(1, s.life);
		Assert.True(gm.until(() => s.pl.on != 0, 200));
		gm.frames(81);
		Assert.Equal(objects, s.eng.en.Count(e => e.on != 0) + s.eg.bl.Count(b => b.on != 0));
	}

	// The hold key picks up a walker in reach and throws it.
	[Fact]
	public void holding_and_throwing_a_walker() {
		Game gm = new Game();
		Summary s = gm.s;
		gm.enter(1);
		gm.frames(40);
		int zien = s.eng.enc((int)s.pl.x + 40, 300, s.eng.ZIEN, 0);
		gm.frames(20);
		gm.key(Keys.C);
		Assert.Equal(1, s.eng.en[zien].player_have);
		gm.key(Keys.C);
		Assert.Equal(0, s.eng.en[zien].player_have);
		Assert.True(s.eng.en[zien].ax > 1);
	}

	// A head hit breaks a breakable block and makes a hint block show its hint, which freezes play
	// until a key closes it.
	[Fact]
	public void head_hits_break_blocks_and_open_hints() {
		Game gm = new Game();
		Summary s = gm.s;
		gm.enter(1);
		Block brick = s.eg.bl.First(b => b.on != 0 && b.type == 0);
		s.pl.x = brick.x + 20;
		s.pl.y = 360;
		gm.frames(10);
		gm.key(Keys.X, 10);
		gm.frames(10);
		Assert.Equal(0, brick.on);
		s.pl.x = 180;
		gm.frames(10);
		gm.key(Keys.X, 10);
		Assert.True(s.hint_wait >= 0);
		Assert.Equal("エリィを操作してゴールに進もう！", s.hintstrbox[0]);
		Enemy walker = gm.find(s.eng.ZIEN);
		float x = walker.x;
		gm.frames(10);
		Assert.Equal(x, walker.x);
		gm.play(60);
		Assert.True(s.hint_wait < 0);
		gm.frames(2);
		Assert.NotEqual(x, walker.x);
		// A solid block in the air stops a jump at its underside.
		s.pl.x = 300;
		gm.frames(30);
		Enemy lid = s.eng.en[s.eng.enc(300, (int)s.pl.y - 100, s.eng.BLOCKFAKE2, 0)];
		float top = s.pl.y;
		Game.down(Keys.X, true);
		for (int i = 0; i < 30; i++) {
			gm.frames(1);
			top = Math.Min(top, s.pl.y - s.pl.h / 2);
		}
		Game.down(Keys.X, false);
		Assert.InRange(top, lid.y + lid.h / 2 - 8, lid.y + lid.h / 2 + 2);
	}

	// A pit kills; after a save flag the restart begins at the flag, also after dying on floor 1
	// (stage 1's floor rules), and a map entry starts from the beginning again.
	[Fact]
	public void pits_kill_and_restarts_begin_at_the_save_flag() {
		Game gm = new Game();
		Summary s = gm.s;
		gm.enter(1);
		s.pl.x = 940;
		s.pl.y = 300;
		Assert.True(gm.until(() => s.pl.on == 0, 60));
		Assert.True(gm.until(() => s.pl.on != 0, 200));
		Assert.Equal(80, s.pl.x);
		Enemy flag = gm.find(s.eng.SAVEFLAG);
		s.pl.x = flag.x;
		s.pl.y = 300;
		gm.frames(81 + 30);
		Assert.Equal(1, s.save_flag);
		s.waitact(2);
		Assert.Equal(1, s.floor);
		s.pl.x = 300;
		s.pl.y = 600;
		Assert.True(gm.until(() => s.pl.on == 0, 60));
		Assert.True(gm.until(() => s.pl.on != 0, 200));
		Assert.Equal(0, s.floor);
		Assert.Equal(flag.x, s.pl.x);
		gm.enter(1);
		Assert.Equal(80, s.pl.x);
	}
}
