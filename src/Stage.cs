/// <summary>
/// Builds the stage s.stage / s.floor with the groups' create calls, after clearing what the last
/// stage left, and places the player. Ground tops sit at y 400 unless a layout says otherwise;
/// earth takes its top-left, enemies their centre (most of them fall onto the ground).
/// </summary>
public class Stage {
	public int switch_on;

	Misc m;
	MainCanvas g;
	ImageSave im;
	Summary s;
	int tm;

	public void set(Misc m, MainCanvas g, ImageSave im, Summary s) {
		this.m = m;
		this.g = g;
		this.im = im;
		this.s = s;
	}

	public void init() {
		switch_on = 0;
		tm = 0;
	}

	// Snow keeps falling on the snow stage while it is played.
	public void run() {
		if (s.gametype == s.ACTION && s.stage == 4 && s.hint_wait < 0) {
			if (tm % 6 == 0) {
				s.efg.efc(0, 0, s.efg.SNOW, 0);
			}
			tm++;
		}
	}

	public void stagestart() {
		s.eg.init();
		s.eng.init();
		s.efg.init();
		switch_on = 0;
		s.pl.init();
		s.pl.on = 1;
		s.stage_length = 0;
		s.stageimgtype = 0;
		s.stagesoundtype = 1;

		if (s.stage == 99) {
			stage99();
		}
		if (s.stage == 1 && s.floor == 0) {
			stage1();
		}
		if (s.stage == 1 && s.floor == 1) {
			stage1_1();
		}
		if (s.stage == 2) {
			stage2();
		}
		if (s.stage == 9) {
			stage9();
		}
		if (s.stage == 3 && s.floor == 0) {
			stage3();
		}
		if (s.stage == 3 && s.floor == 1) {
			stage3_1();
		}
		if (s.stage == 4 && s.floor == 1) {
			stage4_1();
		}
		if (s.stage == 8 && s.floor == 0) {
			stage8();
		}
		if (s.stage == 8 && s.floor == 1) {
			stage8_1();
		}
		if (s.stage == 5) {
			stage5();
		}
		if (s.stage == 6 && s.floor == 0) {
			stage6();
		}
		if (s.stage == 6 && s.floor == 1) {
			stage6_1();
		}
		if (s.stage == 11) {
			stage11();
		}
		if (s.stage == 10 && s.floor == 0) {
			stage10();
		}
		if (s.stage == 10 && s.floor == 1) {
			stage10_1();
		}

		// A save flag reached on this floor is where a restart begins; floor 1 of stages 1 and 6
		// has its own start.
		if (s.save_flag > 0 && s.save_x > 0 && !(s.floor == 1 && (s.stage == 1 || s.stage == 6))) {
			s.pl.x = s.save_x;
			s.pl.y = s.save_y;
		}
		s.cam.y = 240;
		s.cam.x = s.pl.x + 120;
		if (s.cam.x > s.stage_length) {
			s.cam.x = s.stage_length;
		}
		if (s.cam.x < 320) {
			s.cam.x = 320;
		}
		s.cam.inversion = 1;
		im.shortload(0, s.stageimgtype + 1);
	}

	// Ground from y down to the bottom of the screen.
	int earth(int x, int y, int w) {
		return s.eg.eac(x, y, w, 480 - y, 0);
	}
	// A slope 240 wide: uptype -1..-3 rises to the right from y, 1..3 falls to the right from y.
	void slope(int x, int y, int uptype) {
		s.eg.ea[earth(x, y, 240)].uptype = uptype;
	}
	void deco(int x, int type) {
		s.efg.ef[s.efg.efc(x, 300, type, 0)].efset = 1;
	}

	// The title demo, played by Player's autoplay script: flat ground, something to jump over at
	// the script's jumps, something to pick up at 460 and 760, and the goal.
	void stage99() {
		s.stage_length = 3600;
		earth(0, 400, 4400);
		s.eng.enc(700, 360, s.eng.ZIEN, 0);
		s.eng.aec(1042, 330, s.eng.CANNONBULLET, 0);
		s.eng.enc(1200, 380, s.eng.GRASS, 0);
		s.eng.enc(1570, 360, s.eng.JUMPMUSHROOM, 0);
		s.eng.enc(2520, 360, s.eng.JUMPMUSHROOM, 0);
		s.eng.aec(2900, 360, s.eng.ZIEN, 0);
		s.eng.enc(3450, 260, s.eng.GOALFLAG, 0);
		deco(300, s.efg.FLOWER);
		deco(1700, s.efg.TREE);
		deco(2700, s.efg.GRASS);
	}

	// Stage 1: the how-to-play hint at the start, walkers, blocks, a save flag, the warp pot with
	// its hint, pits and the goal.
	void stage1() {
		s.stage_length = 2800;
		earth(0, 400, 900);
		s.eg.blc(160, 260, 1, 0);
		s.eg.blc(320, 260, 0, 0);
		s.eg.blc(360, 260, -1, 0);
		s.eg.blc(400, 260, 0, 0);
		s.eng.aec(600, 360, s.eng.ZIEN, 0);
		earth(980, 400, 720);
		s.eng.aec(1360, 360, s.eng.ZIEN, 0);
		s.eng.enc(1280, 340, s.eng.SAVEFLAG, 1);
		s.eg.blc(1400, 260, 1, 2);
		s.eng.enc(1520, 350, s.eng.WARPBOX, 0);
		s.eng.aec(1660, 360, s.eng.ZIEN, 0);
		earth(1780, 400, 520);
		s.eg.blc(1960, 260, 0, 0);
		s.eg.blc(2000, 260, 0, 0);
		s.eng.aec(2200, 360, s.eng.ZIEN, 3);
		earth(2300, 320, 300);
		earth(2680, 400, 920);
		s.eng.aec(2800, 360, s.eng.ZIEN, 0);
		s.eng.enc(3000, 260, s.eng.GOALFLAG, 0);
		deco(200, s.efg.FLOWER);
		deco(1100, s.efg.TREE);
		deco(2900, s.efg.GRASS);
	}

	// Stage 1, floor 1, reached only through the pot: a short room with its own goal.
	void stage1_1() {
		s.stage_length = 640;
		earth(0, 400, 1400);
		for (int i = 0; i < 6; i++) {
			s.eg.blc(240 + i * 40, 260, 0, 0);
		}
		s.eng.aec(560, 360, s.eng.ZIEN, 0);
		s.eng.enc(860, 260, s.eng.GOALFLAG, 0);
	}

	// Stage 2: slopes and sloped ceilings, a jump mushroom with its hint to climb a wall, a hot
	// spring with its hint, a save flag and the goal.
	void stage2() {
		s.stage_length = 3000;
		s.stageimgtype = 1;
		s.stagesoundtype = 2;
		earth(0, 400, 600);
		slope(600, 400, -1);
		earth(840, 320, 400);
		slope(1240, 320, 1);
		earth(1480, 400, 500);
		s.eg.ea[s.eg.eac(1560, 0, 240, 200, 0)].downtype = -1;
		s.eng.aec(1800, 360, s.eng.ZIEN, 0);
		s.eg.blc(1880, 260, 1, 3);
		earth(1980, 440, 130);
		s.eng.enc(2045, 420, s.eng.HOTSPRINGS, 0);
		earth(2110, 400, 290);
		s.eng.enc(2200, 300, s.eng.SAVEFLAG, 1);
		s.eg.blc(2240, 260, 1, 6);
		s.eng.enc(2330, 350, s.eng.JUMPMUSHROOM, 0);
		earth(2400, 220, 300);
		earth(2700, 400, 1000);
		s.eng.aec(2900, 360, s.eng.ZIEN, 3);
		s.eng.enc(3200, 260, s.eng.GOALFLAG, 0);
		deco(300, s.efg.MUSHROOM);
		deco(1000, s.efg.STUMP);
	}

	// Stage 9 (map point 3): the first boss's arena, with ground left of x 0 for its intro.
	void stage9() {
		earth(-160, 400, 960);
		s.eng.enc(560, 340, s.eng.BOSS1, 0);
	}

	// Stage 3 (map point 4), swimming: flow hint, fish, a rising flow, a flag, the pot.
	void stage3() {
		s.stage_length = 2000;
		s.stageimgtype = 2;
		s.stagesoundtype = 2;
		s.pl.type = s.pl.SWIMMING;
		earth(0, 400, 2700);
		s.eg.blc(200, 240, 1, 5);
		s.eng.enc(560, 340, s.eng.FISH, 0);
		s.eg.ea[s.eg.eac(640, 0, 240, 140, 0)].downtype = -1;
		s.eg.eac(880, 0, 560, 60, 0);
		s.eng.enc(970, 240, s.eng.WATERFLOW, 0);
		s.eng.enc(1030, 380, s.eng.FISH, 0);
		earth(1040, 160, 160);
		s.eng.enc(1400, 340, s.eng.SAVEFLAG, 1);
		s.eng.aec(1700, 360, s.eng.ZIEN, 0);
		s.eng.enc(1900, 180, s.eng.FISH, 0);
		s.eng.enc(2200, 350, s.eng.WARPBOX, 0);
	}

	// Stage 3, floor 1, through the pot: a sloped ceiling, walkers, save flag 2 and the goal.
	void stage3_1() {
		s.stage_length = 1400;
		s.stageimgtype = 2;
		s.stagesoundtype = 2;
		earth(0, 400, 2100);
		s.eg.ea[s.eg.eac(480, 0, 240, 200, 0)].downtype = -1;
		s.eng.aec(700, 360, s.eng.ZIEN, 0);
		s.eng.enc(1000, 340, s.eng.SAVEFLAG, 2);
		s.eng.aec(1300, 360, s.eng.ZIEN, 3);
		s.eng.enc(1600, 260, s.eng.GOALFLAG, 0);
	}

	// Stage 4, floor 1 (map point 5), snow: snowman trap, tank and ice water, flag, igloo, goal.
	void stage4_1() {
		s.stage_length = 2400;
		s.stageimgtype = 3;
		earth(0, 400, 1100);
		s.eng.tc(560, 240, 2502, 0);
		s.eng.enc(700, 340, s.eng.SNOWMAN, 0);
		s.eng.enc(1040, 340, s.eng.COLDTANK, 0);
		s.eng.enc(1160, 460, s.eng.ICEWATER, 0);
		earth(1220, 400, 1880);
		s.eng.enc(1500, 340, s.eng.SAVEFLAG, 1);
		s.eng.aec(1700, 360, s.eng.ZIEN, 0);
		s.eng.enc(2000, 372, s.eng.IGLOO, 0);
		s.eng.enc(2600, 260, s.eng.GOALFLAG, 0);
	}

	// Stage 8 (map point 6): the second boss's arena, where it talks and calls the race.
	void stage8() {
		s.stagesoundtype = 2;
		earth(-160, 400, 960);
		s.eng.enc(560, 340, s.eng.BOSS2, 0);
	}

	// Stage 8, floor 1, the race: flat ground, walkers, a flag, the goal at the boss's deadline.
	void stage8_1() {
		s.stage_length = 5300;
		s.stagesoundtype = 2;
		earth(0, 400, 6100);
		s.eng.enc(200, 340, s.eng.BOSS2, 1);
		s.eng.aec(1360, 360, s.eng.ZIEN, 0);
		s.eng.aec(2200, 360, s.eng.ZIEN, 0);
		s.eng.enc(2800, 340, s.eng.SAVEFLAG, 1);
		s.eng.aec(3800, 360, s.eng.ZIEN, 0);
		s.eng.enc(5560, 260, s.eng.GOALFLAG, 0);
	}

	// Stage 5 (map point 7): hint 7, windmills, a rotating bar overhead, walkers, a flag, the goal.
	void stage5() {
		s.stage_length = 2800;
		s.stageimgtype = 5;
		earth(0, 400, 3500);
		s.eg.blc(200, 260, 1, 7);
		s.eng.enc(520, 280, s.eng.WINDMILL, 0);
		s.eng.aec(800, 360, s.eng.ZIEN, 0);
		s.eng.enc(1100, 180, s.eng.ROTATION, 40);
		s.eng.enc(1500, 340, s.eng.SAVEFLAG, 1);
		s.eng.enc(1900, 280, s.eng.WINDMILL, 0);
		s.eng.aec(2300, 360, s.eng.ZIEN, 0);
		s.eng.enc(3000, 260, s.eng.GOALFLAG, 0);
	}

	// Stage 6 (map point 8): ladder, flag, switch and its block wall, bomb and a hard wall, the pot.
	void stage6() {
		s.stage_length = 2400;
		s.stagesoundtype = 2;
		earth(0, 400, 800);
		s.eng.enc(780, 320, s.eng.LADDER, 0);
		earth(800, 240, 600);
		earth(1400, 400, 1640);
		s.eng.enc(1500, 340, s.eng.SAVEFLAG, 1);
		s.eng.enc(1660, 340, s.eng.SWITCH1, 0);
		for (int i = 0; i < 4; i++) {
			s.eg.blc(1840, 240 + i * 40, s.eg.SWITCH1, 0);
		}
		s.eng.aec(2150, 360, s.eng.BOMB2, 0);
		for (int i = 0; i < 4; i++) {
			s.eg.blc(2300, 240 + i * 40, -1, 0);
		}
		s.eng.enc(2600, 350, s.eng.WARPBOX, 0);
	}

	// Stage 6, floor 1, reached only through the pot: a ladder up to the goal's ledge.
	void stage6_1() {
		s.stage_length = 640;
		s.stagesoundtype = 2;
		earth(0, 400, 500);
		s.eng.enc(480, 320, s.eng.LADDER, 0);
		earth(500, 240, 900);
		s.eng.aec(320, 360, s.eng.ZIEN, 0);
		s.eng.enc(880, 100, s.eng.GOALFLAG, 0);
	}

	// Stage 11 (map point 9): the third boss's arena; it lands at x 80 and starts the battle.
	void stage11() {
		earth(-160, 400, 960);
		s.eng.enc(80, -140, s.eng.BOSS3, 0);
	}

	// Stage 10 (map point 11): the last boss's arena; she flies off and the player gets wings.
	void stage10() {
		s.stagesoundtype = 2;
		earth(-160, 400, 960);
		s.eng.enc(540, 300, s.eng.LASTBOSS, 1);
	}

	// Stage 10, floor 1: the shooting fight with the last boss in the sky, with no ground.
	void stage10_1() {
		s.stageimgtype = 4;
		s.stagesoundtype = 2;
		s.pl.type = s.pl.SHOOTING;
		s.eng.enc(570, 240, s.eng.LASTBOSS, 2);
	}
}
