/// <summary>
/// Runs the stage's enemies, hazards, switches, trap zones and bosses from one class, choosing
/// behaviour by type, type2 and traptype. init clears the shared fields, so type, traptype and
/// position must be set after it and before create, which sizes the object and sets its flags. run
/// is the per-update step: run2, then the branch for the object's type or trap, then decision and
/// enemyDecision for collisions, then friction, carrying and gravity, and finally the explode and
/// tm counters. traphit turns a trap off and fires its scripted event, and draw renders the
/// resulting state.
/// </summary>
public class Enemy : Decision {
	/// <summary>
	/// Zero for an ordinary object. A nonzero value makes run skip the type branches and take the
	/// trap branch instead. create sizes traps from it, draw outlines values of 2000 and up when
	/// s.decision_draw is 1, and the same codes select the event in traphit.
	/// </summary>
	public int traptype;

	public int traptype2;

	/// <summary>
	/// When 0, run calls decision and enemyDecision, applies ground friction and adds gravity to ay
	/// (capped at 12). When 1 those steps are skipped, so flying types move themselves inside their
	/// own branch.
	/// </summary>
	public int fly = 0;

	public int uprang;

	/// <summary>
	/// Per-object update counter, incremented at the end of run up to 100001. Many branches do
	/// their setup on tm == 0, so setting tm to -1 makes that setup run again on the next update,
	/// and an outside write of 0 restarts a timed sequence.
	/// </summary>
	public int tm = 0;

	/// <summary>
	/// init sets -1, and run decrements it while it is -1 or more, so without an outside write it
	/// settles at -2 after one update.
	/// </summary>
	public int norangwait;

	/// <summary>
	/// A value of 1 makes this object a solid surface for other objects in enemyDecision.
	/// explode_break holds it at 2 while its countdown runs, and several branches change it at run
	/// time.
	/// </summary>
	public int blockflag = 0;

	/// <summary>
	/// 1 while this object is carried. run then pins it above s.pl and copies s.pl's facing, and
	/// enemyDecision does not treat it as a surface.
	/// </summary>
	public int player_have = 0;

	/// <summary>
	/// create sets 1 for the types listed there. IRONBALL clears it after striking BOSS1, and
	/// ENEMYICE sets it to 0.
	/// </summary>
	public int have_ok = 0;


	/// <summary>
	/// create sets 1 for RAMMING, FLY, BACKATK, FROG, FISHING and the four boss types.
	/// </summary>
	public int invincible = 0;

	/// <summary>
	/// Four float scratch slots whose meaning depends on type. Examples: the bob baseline for FISH
	/// and FLY, the angle and angular step for ROTATION, the captured orbit centre for SPLINTERALL,
	/// and the radius, speed, sound accumulator and spin for SNOWBALL.
	/// </summary>
	public float[] free2 = new float[4];

	/// <summary>
	/// Countdown to removal started by explode_break, with -1 meaning idle. While it is 0 or more,
	/// run skips the object's own branch, draw fades the sprite, and the object is destroyed when
	/// the count reaches 0.
	/// </summary>
	public int explode_break_tm;


	//move
	public float th = 0, sp = 0, asp = 0;


	/// <summary>
	/// init sets 1. Boss branches set their own value on their first update, and IRONBALL and
	/// PLAYERSHOT decrement it on bosses.
	/// </summary>
	public int hp = 0;


	/// <summary>
	/// The boss branches copy their starting hp here.
	/// </summary>
	public int hp_max = 0;


	/// <summary>
	/// Returns the object to neutral defaults after init2. It clears traptype, so type, type2,
	/// traptype and position have to be written after this call and before create, which reads
	/// them. norangwait and explode_break_tm start at -1 (idle) and hp at 1.
	/// </summary>
	public void init () {
		init2 ();

		this.traptype = 0;
		this.traptype2 = 0;

		this.fly = 0;

		// create later sets uprang to 0 for a traptype of 1 or more.
		this.uprang = 1;

		this.tm = 0;

		this.norangwait = -1;
		this.blockflag = 0;
		this.player_have = 0;
		this.have_ok = 0;
		this.invincible = 0;
		for (int i = 0; i < 4; i++) {
			free2 [i] = 0;
		}
		this.explode_break_tm = -1;

		//move
		th = 0;
		sp = 0;
		asp = 0;

		// Boss branches replace these on their first update; other objects keep 1.
		hp = 1;
		hp_max = 1;
	}

	/// <summary>
	/// Starts delayed removal. run counts explode_break_tm down while holding blockflag at 2, and
	/// destroys the object on the update where the count reads 0. A value of 40 therefore removes
	/// it on the 41st update. Bomb blasts and BOSS2 pass 40.
	/// </summary>
	public void explode_break (int tm) {
		explode_break_tm = tm;
	}
	/// <summary>
	/// Sets the box (w, h) and flags from type, then lets traptype override the box. The first
	/// traptype check runs before the type list, so GRASS and HOTSPRINGS, which set traptype 1999
	/// inside the list, do not get fly = 1 from it (HOTSPRINGS sets fly itself). The final check
	/// still clears uprang for them. A second call resets w, h and inversion, which ICEWATER uses
	/// when it turns an enemy into ENEMYICE.
	/// </summary>
	public void create () {
		// A type that is not listed keeps a 0 x 0 box. inversion -1 makes the walking branches
		// step toward smaller x.
		this.w = 0;
		this.h = 0;
		this.inversion = -1;

		// Trap zones are flying by default; traptype 2 switches this back to 0 further down.
		if (traptype >= 1) {
			fly = 1;
			uprang = 0;
		}

		if (type == s.eng.ITEM1) {
			w = 40;
			h = 32;
			fly = 1;
		}
		if (type == s.eng.ZIEN) {
			w = 40;
			h = 32;
			have_ok = 1;
		}
		if (type == s.eng.YOUKAN) {
			have_ok = 1;
		}
		if (type == s.eng.ARAMAKI) {
			w = 64;
			h = 64;
			blockflag = 3;
		}
		if (type == s.eng.THROWE) {
			w = 40;
			h = 64;
			blockflag = 2;
		}
		// Both bullet kinds call se_play(15) here, so running create again on a bullet repeats
		// that call. Only CANNONBULLET gets have_ok.
		if (type == s.eng.CANNONBULLET || type == s.eng.CANNONBULLET2) {
			w = 44;
			h = 44;
			fly = 1;

			if (type != s.eng.CANNONBULLET2)
				have_ok = 1;

			s.so.se_play (15);
		}
		if (type == s.eng.RAMMING) {
			w = 44;
			h = 60;
			invincible = 1;
		}
		if (type == s.eng.FLY) {
			w = 44;
			h = 60;
			fly = 1;
			invincible = 1;
		}
		if (type == s.eng.BACKATK) {
			w = 44;
			h = 60;
			invincible = 1;
		}
		if (type == s.eng.FROG) {
			w = 44;
			h = 60;
			invincible = 1;
		}
		if (type == s.eng.FISHING) {
			w = 40;
			h = 60;
			invincible = 1;
		}
		if (type == s.eng.FISH) {
			w = 60;
			h = 40;
			fly = 1;
		}
		if (type == s.eng.BUBBLE) {
			w = 40;
			h = 40;
			fly = 1;
		}
		if (type == s.eng.URCHIN) {
			w = 40;
			h = 40;
			fly = 1;
		}
		if (type == s.eng.MELLON) {
			w = 40;
			h = 40;
			fly = 1;
			blockflag = 2;
		}
		if (type == s.eng.SPRINKLER) {
			w = 40;
			h = 40;
			blockflag = 1;
			have_ok = 1;
		}
		if (type == s.eng.JUMPMUSHROOM || type == s.eng.SUPERJUMPMUSHROOM) {
			w = 48;
			h = 42;
			blockflag = 2;
			have_ok = 1;
		}
		if (type == s.eng.STONE) {
			w = 40;
			h = 40;
			blockflag = 1;
			have_ok = 1;
		}
		// Reached when ICEWATER re-runs create on a frozen ZIEN or JUMPMUSHROOM, so the frozen
		// object takes this 48 x 48 box and loses have_ok.
		if (type == s.eng.ENEMYICE) {
			w = 48;
			h = 48;

			have_ok = 0;
		}
		if (type == s.eng.SAVEFLAG) {
			w = 42;
			h = 56;
			blockflag = 2;
		}
		if (type == s.eng.GOALFLAG) {
			w = 21;
			h = 240;
			blockflag = 2;
		}
		if (type == s.eng.FAKEFLAG) {
			w = 42;
			h = 56;
		}

		if (type == s.eng.BOMB1) {
			w = 44;
			h = 44;
			blockflag = 3;
		}
		if (type == s.eng.BOMB2) {
			w = 44;
			h = 44;
			have_ok = 1;
		}
		if (type == s.eng.SNOWBALL) {
			w = 40;
			h = 40;
			fly = 1;
			blockflag = 2;
		}
		if (type == s.eng.SNOWMAN) {
			w = 56;
			h = 64;
			blockflag = 2;
		}
		// Creating a WINDMILL also spawns its WINDMILL2 80 above it, with the same type2, on layer
		// 3. Each create call on a WINDMILL therefore adds one WINDMILL2.
		if (type == s.eng.WINDMILL) {
			w = 180;
			h = 240;
			blockflag = 2;

			fly = 1;
			int n = s.eng.enc ((int)x, (int)(y - 80), s.eng.WINDMILL2, type2);
			s.eng.en [n].layer = 3;
		}
		if (type == s.eng.WINDMILL2) {
			w = 120;
			h = 120;
			blockflag = 2;

			fly = 1;
		}
		if (type == s.eng.NEEDLEUP) {
			w = 160;
			h = 32;
			blockflag = 1;
			fly = 1;
		}
		if (type == s.eng.NEEDLEDOWN) {
			w = 160;
			h = 40;
			blockflag = 3;
			fly = 1;
		}
		// The 1 x 1 box marks only the pivot. free2[0] is the starting angle taken from x (x =
		// 1250 gives 170). free2[1] is the angle step per update, and the SPLINTERALL orbiters
		// read both.
		if (type == s.eng.ROTATION) {
			w = 1;
			h = 1;
			blockflag = 2;
			fly = 1;

			free2 [0] = (int)x % 360;
			free2 [1] = 0.1F;
		}

		if (type == s.eng.IGLOO) {
			w = 140;
			h = 44;
			blockflag = 1;
			fly = 1;
		}
		if (type == s.eng.COLDTANK) {
			w = 48;
			h = 48;
			blockflag = 2;
		}
		if (type == s.eng.WARPBOX) {
			w = 48;
			h = 48;
			blockflag = 1;
		}
		if (type == s.eng.SWITCH1) {
			w = 48;
			h = 48;
			blockflag = 2;
		}
		if (type == s.eng.SWITCH2 || type == s.eng.SWITCH3) {
			w = 48;
			h = 48;
			blockflag = 2;
		}
		if (type == s.eng.LADDER) {
			w = 40;
			h = 160;
			fly = 1;
			blockflag = 2;
		}
		// traptype 1999 sends GRASS through the trap branch of run, so it has no type behaviour of
		// its own. traphit(1999) is the code that switches off BREAKSPRINKLER and WINDMILL2.
		if (type == s.eng.GRASS) {
			w = 120;
			h = 40;
			traptype = 1999;
		}
		if (type == s.eng.BREAKSPRINKLER) {
			w = 40;
			h = 40;
			have_ok = 1;
		}


		if (type == s.eng.HOTSPRINGS) {
			w = 130;
			h = 40;
			traptype = 1999;

			fly = 1;
		}
		if (type == s.eng.HOTSPRINGS2) {
			w = 40;
			h = 300;
			traptype = 1999;

			fly = 1;
		}


		if (type == s.eng.BLOCKFAKE) {
			w = 40;
			h = 110;
			blockflag = 1;
		}
		if (type == s.eng.BLOCKFAKE2) {
			w = 120;
			h = 40;
			fly = 1;
			blockflag = 1;
		}
		if (type == s.eng.BLOCKFAKE3) {
			w = 40;
			h = 40;
			fly = 1;
			blockflag = 1;
		}
		if (type == s.eng.KILLERFLOWER) {
			w = 44;
			h = 40;
			fly = 1;
		}
		// BSPLINTERALL shares the box and blockflag but has fly cleared, so collisions and gravity
		// act on it.
		if (type == s.eng.SPLINTERALL || type == s.eng.BSPLINTERALL) {
			w = 44;
			h = 44;
			fly = 1;
			blockflag = 3;

			if (type == s.eng.BSPLINTERALL) {
				fly = 0;
			}
		}
		if (type == s.eng.IRONBALL) {
			w = 40;
			h = 40;
			blockflag = 2;

			have_ok = 1;
		}
		if (type == s.eng.WATERFLOW) {
			w = 140;
			h = 560;
			fly = 1;
			blockflag = 2;
		}
		if (type == s.eng.SYAKIN) {
			w = 40;
			h = 40;
			fly = 1;
			blockflag = 3;
		}
		if (type == s.eng.ICEWATER) {
			w = 120;
			h = 120;
			fly = 1;
			blockflag = 2;
		}

		if (type == s.eng.PLAYERSHOT) {
			w = 36;
			h = 36;
			fly = 1;
			blockflag = 2;
		}
		if (type == s.eng.ENEMYSHOT) {
			w = 16;
			h = 16;
			fly = 1;
			blockflag = 3;
		}
		if (type == s.eng.BOSS1) {
			w = 56;
			h = 72;
			invincible = 1;
		}
		if (type == s.eng.BOSS2) {
			w = 56;
			h = 72;
			fly = 1;
			invincible = 1;
		}
		if (type == s.eng.BOSS3) {
			w = 56;
			h = 64;
			invincible = 1;
		}
		if (type == s.eng.LASTBOSS) {
			w = 56;
			h = 64;
			fly = 1;
			invincible = 1;
		}




		// Trap sizes come after the type list, so for the codes listed here they replace the
		// type's box. Code 1 gives a 160 x 32 strip; code 2 gives 112 x 40 and restores fly 0.
		if (traptype == 1) {
			w = 160;
			h = 32;
		}
		if (traptype == 2) {
			w = 112;
			h = 40;
			fly = 0;
		}
		// Codes 2001 and above start at 80 x 480, and the exact matches below override that. 2008
		// sets only h, so it keeps w = 80. Codes not matched below, such as 2400 or 2805, keep 80
		// x 480.
		if (traptype >= 2001) {
			w = 80;
			h = 480;
		}
		if (traptype == 2001) {
			w = 140;
			h = 40;
		}
		if (traptype == 2002) {
			w = 80;
			h = 160;
		}
		if (traptype == 2003) {
			w = 120;
			h = 240;
		}
		if (traptype == 2004) {
			w = 80;
			h = 300;
		}
		if (traptype == 2005) {
			w = 40;
			h = 160;
		}
		if (traptype == 2006) {
			w = 400;
			h = 320;
		}
		if (traptype == 2007) {
			w = 120;
			h = 160;
		}
		if (traptype == 2008) {
			h = 160;
		}
		if (traptype == 2200) {
			w = 200;
			h = 160;
		}
		if (traptype == 2201) {
			w = 40;
			h = 40;
		}
		if (traptype == 2202) {
			w = 200;
			h = 480;
		}
		if (traptype == 2203) {
			w = 150;
			h = 160;
		}
		if (traptype == 2204) {
			w = 160;
			h = 160;
		}
		if (traptype == 2205) {
			w = 150;
			h = 160;
		}
		if (traptype == 2206) {
			w = 200;
			h = 120;
		}
		if (traptype == 2300) {
			w = 1200;
			h = 480;
		}
		if (traptype == 2301) {
			w = 160;
			h = 120;
		}
		if (traptype == 2302) {
			w = 120;
			h = 160;
		}
		if (traptype == 2303) {
			w = 60;
			h = 80;
		}
		if (traptype == 2304) {
			w = 40;
			h = 120;
		}
		if (traptype == 2305) {
			w = 240;
			h = 80;
		}
		if (traptype == 2504) {
			w = 180;
			h = 480;
		}
		if (traptype == 2600) {
			w = 200;
			h = 480;
		}
		if (traptype == 2601) {
			w = 160;
			h = 480;
		}
		if (traptype == 2602) {
			w = 160;
			h = 480;
		}
		if (traptype == 2603) {
			w = 40;
			h = 480;
		}
		// These five codes keep w = 80 from the 2001-and-above default and get h = 560.
		if (traptype >= 2800 && traptype <= 2804) {
			h = 560;
		}




		// Repeats the uprang clear so that traps whose traptype was set inside the type list
		// (1999) are covered too.
		if (traptype >= 1) {
			uprang = 0;
		}
	}

	/// <summary>
	/// Clears on and nothing else. run still advances tm, norangwait and explode_break_tm for an
	/// inactive object, but the type branches and draw check on first.
	/// </summary>
	public void destroy () {
		on = 0;
	}
	/// <summary>
	/// One update. The object's branch runs first and reads earthflag as left by the previous
	/// update's collision pass; earthflag is cleared only afterwards and set again by the collision
	/// calls. camposx and camposy are screen coordinates with the camera at the centre, and many
	/// branches use them to limit work or sound to objects near the view.
	/// </summary>
	public void run () {
		if (on != 0) {
			int camposx = (int)(x - s.cam.x + s.dw / 2);
			int camposy = (int)(y - s.cam.y + s.dh / 2);

			run2 ();

			// A pending explode_break freezes the object's own behaviour, but the shared
			// collision, friction and gravity steps below still run.
			if (explode_break_tm <= -1) {
				if (this.traptype == 0) {




					// Walker. type2 4 walks four times faster (2 px per update). The step is
					// skipped while ax lies outside [-0.1, 0.1), so a push carried in ax is not
					// overwritten by the walk.
					if (type == s.eng.ZIEN) {
						if (tm <= 0) {
							free [0] = 0;
						}

						float spz = 1;

						if (type2 == 4) {
							spz = 4;
						}
						if (this.ax >= -0.1F && this.ax < 0.1F) {
							this.x += 0.5F * this.inversion * spz;
						}

						// type2 3 jumps with ay -12 when s.pl comes within 18 px of its horizontal
						// span while it is grounded. free[0] then counts down from 60, and the
						// test needs it at 0 or below, giving a 60-update wait between jumps.
						if (type2 == 3) {
							int jumplength = 18;
							if (free [0] <= 0 && s.pl.on != 0) {
								if (s.pl.x + s.pl.w / 2 + jumplength >= x - w / 2 && s.pl.x - s.pl.w / 2 - jumplength <= x + w / 2) {
									if (this.earthflag == 1) {
										this.ay = -12;
										free [0] = 60;
										s.so.se_play (0);
									}
								}
							}
							if (free [0] >= 0) {
								free [0] -= 1;
							}
						}

						// Falling to y 640 or more removes it.
						if (this.y >= 640) {
							this.destroy ();
						}
					}

					// Hopper. While airborne it steps 2 px per update along inversion. When
					// grounded and within camposx -180..820, it counts free[0] to 60, then lifts
					// 16 px and hops with ay -9.
					if (type == s.eng.YOUKAN) {
						if (tm == 0) {
							w = 40;
							h = 40;

							free [0] = 0;
						}
						if (earthflag == 0) {
							if (this.ax >= -0.1F && this.ax < 0.1F) {
								this.x += 2 * this.inversion;
							}
						} else if (camposx >= -180 && camposx <= 820) {
							free [0]++;
							if (free [0] >= 60) {
								free [0] = 0;

								y -= 16;
								this.ay = -9;

								s.so.se_play (0);
							}
						}
					}


					// Catches and throws. free[0] times a catch of s.pl, free[1] times a catch of
					// another object, and free[2] holds that object's index. free[3] tells draw to
					// use the holding sprite on this update.
					if (type == s.eng.THROWE) {
						if (tm == 0) {
							free [0] = 0;
							free [1] = 0;
							free [2] = 0;
							free [3] = 0;
						}

						// It walks 0.4 per update and looks for something to catch only when
						// neither timer is running. If several objects overlap it, the last index
						// scanned ends up in free[2].
						if (free [0] == 0 && free [1] == 0) {
							this.x += 0.4F * this.inversion;

							int jhx = 4;
							int jhy = 8;

							if (s.pl.x + s.pl.w / 2 + jhx >= x - w / 2 && s.pl.x - s.pl.w / 2 - jhx <= x + w / 2 && s.pl.y + s.pl.h / 2 + jhy >= y - h / 2 && s.pl.y - s.pl.h / 2 - jhy <= y + h / 2) {
								free [0] = 1;
								s.so.se_play (21);

								s.pl.jumpflag = 0;
								s.pl.ax = 0;
							}
							if (camposx >= -80 && camposx <= 720) {
								for (int i = 0; i < s.eng.enemy_max; i++) {
									if (num != i && s.eng.en [i].on != 0 && s.eng.en [i].player_have == 0) {
										if (s.eng.en [i].traptype == 0) {
											// GOALFLAG and NEEDLEUP cannot be caught, and neither
											// can trap zones or objects that are being carried.
											if (s.eng.en [i].type != s.eng.GOALFLAG && s.eng.en [i].type != s.eng.NEEDLEUP) {
												if (s.eng.en [i].x + s.eng.en [i].w / 2 + jhx >= x - w / 2 && s.eng.en [i].x - s.eng.en [i].w / 2 - jhx <= x + w / 2 && s.eng.en [i].y + s.eng.en [i].h / 2 + jhy >= y - h / 2 && s.eng.en [i].y - s.eng.en [i].h / 2 - jhy <= y + h / 2) {
													free [1] = 1;
													free [2] = i;
													s.so.se_play (21);
												}
											}
										}
									}
								}
							}
						}

						free [3] = 0;

						// Catch timeline for s.pl. Updates 1 to 32 pin it 56 px above this object.
						// At 16 the thrower turns to +x, and at 32 s.pl is launched with ax 4.4,
						// ay -8 and 32 updates of noinputtm. Updates 33 to 64 are a cooldown; at
						// 64 the counter is set to -1, and the ++ below returns it to 0 (idle).
						if (free [0] >= 1) {
							int jmax = 32;
							if (free [0] <= jmax) {
								s.pl.x = x;
								s.pl.y = y - 56;
								free [3] = 1;
							} else {
								// During the cooldown tm is held at 1 before run's increment. This
								// keeps the tm == 0 reset from running again and keeps draw's walk
								// frame (tm % 80 / 10) at 0.
								tm = 1;
							}

							if (free [0] == jmax / 2) {
								this.inversion = 1;
							}
							if (free [0] == jmax) {
								s.so.se_play (1);
								s.pl.ax = 4.4F;
								s.pl.ay = -8;

								s.pl.noinputtm = 32;
							}

							if (free [0] == 64) {
								free [0] = -1;
							}
							free [0]++;
						}




						//他の敵

						if (free [1] >= 1) {
							// Same timeline for a caught object, with two differences: the throw
							// uses 4.4 * inversion, and there is no turn at 16. A caught
							// CANNONBULLET is released without a new velocity.
							int jmax = 32;
							if (free [1] <= jmax) {
								int searchi = free [2];
								s.eng.en [searchi].x = x;
								s.eng.en [searchi].y = y - 56;

								free [3] = 1;
							} else {
								tm = 1;
							}

							if (free [1] == jmax) {
								s.so.se_play (1);
								int searchi = free [2];

								if (s.eng.en [searchi].type != s.eng.CANNONBULLET) {
									s.eng.en [searchi].ax = 4.4F * inversion;
									s.eng.en [searchi].ay = -8;
								}
							}

							if (free [1] == 64) {
								free [1] = -1;
							}
							free [1]++;
						}
					}

					// type2 0, 1 and 2 move 2, 4 and 6 px per update along inversion. Here it is
					// removed only when camposx reaches -1920, far past the left of the view.
					if (type == s.eng.CANNONBULLET || type == s.eng.CANNONBULLET2) {
						if (type2 == 0) {
							this.x += 2F * inversion;
						}
						if (type2 == 1) {
							this.x += 4F * inversion;
						}
						if (type2 == 2) {
							this.x += 6F * inversion;
						}

						if (camposx <= -1920) {
							destroy ();
						}
					}


					// Charger. type2 0 waits until s.pl is within 360 px horizontally and
					// vertically overlaps its box, with the top trimmed by 20. It then switches to
					// type2 1, restarts tm and faces s.pl.
					if (type == s.eng.RAMMING) {
						int jlen = 360;
						int jyoheigth = 0;
						if (type2 == 0) {
							int jaryoh = 0;
							if (s.pl.x >= x - jlen - jyoheigth && s.pl.x <= x + jlen - jyoheigth && s.pl.y + s.pl.h / 2 + jaryoh >= y - h / 2 + 20 && s.pl.y - s.pl.h / 2 - jaryoh <= y + h / 2) {
								type2 = 1;
								this.tm = 0;

								this.inversion = -1;
								if (s.pl.x >= x)
									this.inversion = 1;
							}
						}
						// Charging speed is 3.3 per update, or 4 beyond x 5000. se_play(47) with
						// se_wait repeats every 16 updates while grounded.
						if (type2 == 1) {
							if (x >= 5000)
								x += 4 * inversion;
							else
								x += 3.3F * inversion;
							this.free [1] += 1;
							if (this.free [1] >= 16 && this.earthflag == 1) {
								this.free [1] = 0;

								s.so.se_play (47);
								s.so.se_wait (47, 0);
							}

							// Blocks in s.eg.bl are measured from their top-left corner (x2 .. x2
							// + w2) while this object is centred. A block touching the charger's
							// box, with a 4 px margin, is destroyed.
							for (int i = 0; i < s.eg.block_max; i++) {
								if (s.eg.bl [i].on != 0) {
									int x1, y1, x2, y2, w1, h1, w2, h2;

									x1 = (int)(this.x);
									y1 = (int)(this.y);
									w1 = this.w;
									h1 = this.h;
									x2 = (int)(s.eg.bl [i].x);
									y2 = (int)(s.eg.bl [i].y);
									w2 = s.eg.bl [i].w;
									h2 = s.eg.bl [i].h;

									int jx = 4;
									int jy = 4;
									if (x1 + w1 / 2 >= x2 - jx && x1 - w1 / 2 <= x2 + w2 + jy && y1 + h1 / 2 >= y2 - jx && y1 - h1 / 2 <= y2 + h2 + jy) {
										s.eg.bl [i].destroy ();
									}
								}
							}
						}

						// While charging near the view it also knocks down a GOALFLAG it touches,
						// leaving a GOALBREAK effect at the flag.
						if (type2 == 1 && camposx >= -180 && camposx <= 820) {
							for (int i = 0; i < s.eng.enemy_max; i++) {
								int jx = 1;
								int jy = 1;
								if (this.num != i && s.eng.en [i].on != 0) {
									if (s.eng.en [i].type == s.eng.GOALFLAG) {
										if (s.eng.en [i].x + s.eng.en [i].w / 2 + jx >= x - w / 2 && s.eng.en [i].x - s.eng.en [i].w / 2 - jx <= x + w / 2 && s.eng.en [i].y + s.eng.en [i].h / 2 + jy >= y - h / 2 && s.eng.en [i].y - s.eng.en [i].h / 2 - jy <= y + h / 2) {
											s.so.se_play (20);
											s.eng.en [i].destroy ();

											s.efg.efc ((int)s.eng.en [i].x, (int)s.eng.en [i].y, s.efg.GOALBREAK, 0);
										}
									}
								}
							}
						}
					}

					// Chaser from behind. It starts facing +x, or -x for type2 1. Once s.pl is 60
					// px or more ahead on the +x side, free[0] latches and the chase begins.
					if (type == s.eng.BACKATK) {
						if (tm == 0) {
							inversion = 1;
							free [0] = 0;
							free [1] = 0;

							if (type2 == 1) {
								this.inversion = -1;
							}
						}
						if (s.pl.x - 60 >= x) {
							free [0] = 1;
							inversion = 1;
						}

						// ax grows by 0.2 up to 3, but run's ground friction then removes 0.1. A
						// grounded chaser therefore gains 0.1 per update and tops out at 2.9.
						if (free [0] >= 1) {
							ax += 0.2F;
							if (ax >= 3) {
								ax = 3;
							}

							// It stops dead while s.pl faces -x and is no more than 30 px to its
							// -x side. Otherwise it keeps going and repeats se_play(47) every 16
							// grounded updates near the view.
							if (s.pl.inversion == -1 && s.pl.x + 30 >= x) {
								ax = 0;
								free [1] = 0;
							} else {
								free [1]++;
								if (camposx >= -80 && camposx <= 720 && free [1] >= 16 && this.earthflag == 1) {
									free [1] = 0;

									s.so.se_play (47);
									s.so.se_wait (47, 0);
								}
							}
						}
					}

					// Walker whose speed comes from this local sp, which hides the sp field: 5, 1
					// for type2 1 and 2 for type2 2. The step is 0.5 * inversion * sp, i.e. 2.5,
					// 0.5 or 1 px per update.
					if (type == s.eng.FROG) {
						float sp = 5;
						if (type2 == 1) {
							sp = 1;
						}
						if (type2 == 2) {
							sp = 2;
							// type2 2 also jumps once, at tm 260, if it is grounded then.
							if (tm == 260) {
								if (this.earthflag == 1) {
									this.ay = -8;
								}
							}
						}

						int spj = 1;
						// type2 50, which IGLOO spawns, floats without walking for its first 30
						// updates and then becomes type2 1. For other type2 values fly is forced
						// back to 0 on each update.
						if (type2 == 50 && tm <= 30) {
							spj = 0;

							fly = 1;
							if (tm == 30) {
								type2 = 1;
							}
						} else {
							fly = 0;
						}


						if (this.ax >= -0.1F && this.ax < 0.1F && spj == 1) {
							this.x += 0.5F * this.inversion * sp;
						}
					}
					// Swimmer. free2[1] is the baseline y captured at tm 0. While idle (free[0] 0)
					// it drifts 0.3 per update along inversion, and its y is the baseline plus
					// m.sin_r(10, tm % 360).
					if (type == s.eng.FISH) {
						if (tm == 0) {
							free2 [1] = y;
						}

						if (free [0] == 0) {
							x += 0.3F * inversion;
							y = free2 [1] + m.sin_r (10, tm % 360);
						}

						// The reach test compares m.pow2 of the offsets with m.pow2(w1 + w2), a
						// reach of 61 to s.pl's centre. When it passes, th is locked toward s.pl
						// and the fish lunges with the sp field at 4, losing 0.1 per update down
						// to 0.
						if (free [0] == 0) {
							int x1, y1, x2, y2, w1;
							x1 = (int)x;
							y1 = (int)y;
							w1 = 60;

							x2 = (int)s.pl.x;
							y2 = (int)s.pl.y;

							int w2 = 1;

							if ((m.pow2 (x2 - x1) + m.pow2 (y2 - y1)) <= (m.pow2 (w2 + w1))) {
								th = m.search (x, y, s.pl.x, s.pl.y);
								sp = 4;
								free [0] = 1;
							}
						}

						if (free [0] >= 1) {
							x += m.cos_r (sp, th);
							y += m.sin_r (sp, th);
							sp -= 0.1F;
							if (sp < 0) {
								sp = 0;
							}

							// After 60 lunge updates it returns to idle and sets tm to -1. The
							// next update then captures a new baseline at wherever the lunge
							// ended.
							free [0]++;
							if (free [0] >= 60) {
								free [0] = 0;

								tm = -1;
							}
						}
					}
					// Arms when s.pl comes within a reach of 241. At free[0] 90 it fires a ring of
					// ENEMYSHOT at speed 1.6 from the point it occupies, then removes itself.
					if (type == s.eng.URCHIN) {
						if (free [0] == 0) {
							int x1, y1, x2, y2, w1;
							x1 = (int)x;
							y1 = (int)y;
							w1 = 240;

							x2 = (int)s.pl.x;
							y2 = (int)s.pl.y;

							int w2 = 1;

							if ((m.pow2 (x2 - x1) + m.pow2 (y2 - y1)) <= (m.pow2 (w2 + w1))) {
								free [0] = 1;
							}
						}
						if (free [0] >= 1) {
							if (free [0] == 90) {
								int kotei_x = (int)x;
								int kotei_y = (int)y;

								int spn = 30;
								if (type2 == 1)
									spn = 15;
								// i runs 0 to 330 in steps of 30 (12 shots), or 0 to 345 in steps
								// of 15 for type2 1 (24 shots). free[4] = 1 on these shots makes
								// draw use the alternate shot sprite.
								for (int i = 0; i < 360; i += spn) {
									s.eng.back ();
									int ji = s.eng.enc (kotei_x, kotei_y, s.eng.ENEMYSHOT, 0);

									s.eng.en [ji].free [4] = 1;

									s.eng.en [ji].th = i;
									s.eng.en [ji].sp = 1.6F;
								}
								destroy ();
							}
							free [0] += 1;
						}
					}
					// Bobs around the y captured at tm 0, using m.sin_r(10, tm * 2 % 360). Trap
					// 2500 sets type2 2, which starts a one-time dash: ax 3.42 shrinking by 0.1
					// per update covers about 60 px in 35 updates.
					if (type == s.eng.FLY) {
						if (tm == 0) {
							free2 [0] = y;
						}

						y = free2 [0] + m.sin_r (10, tm * 2 % 360);

						if (type2 == 2) {
							type2 = 3;
							ax = 3.42F;
						}
						if (type2 == 3) {
							x += ax;
							ax -= 0.1F;
							if (ax < 0) {
								ax = 0;
							}
						}
					}

					// type2 0 pops out of the ground. At tm 0, ay is set to -6.4, and for tm 0 to
					// 18 it moves itself with gravity while fly is 1. It then hands over to normal
					// physics and walks 0.7 per update from tm 40. Other type2 values walk at
					// once.
					if (type == s.eng.KILLERFLOWER) {
						if (type2 == 0) {
							if (tm == 0) {
								s.so.se_play (13);
								ay = -6.4F;
							}
							if (tm <= 18) {
								fly = 1;
								ay += s.gravity;
								y += ay;
							} else {
								fly = 0;
								if (tm >= 40) {
									x += 0.7F * inversion;
								}
							}
						} else {
							x += 0.7F * inversion;
							fly = 0;
						}
					}

					// Freezable water. free[0] is the frozen countdown written by COLDTANK (200 or
					// 240), and free[1] is a 60-update fade read by draw; -1 means idle for both.
					if (type == s.eng.ICEWATER) {
						if (tm == 0) {
							free [0] = -1;
						}

						// Each update starts at blockflag 2 and switches to 1 (solid) while the
						// frozen countdown runs, which is 201 updates after a 200 write.
						blockflag = 2;
						if (free [0] >= 0) {
							if (free [0] >= 0) {
								free [0] -= 1;
							}
							blockflag = 1;
						}

						if (free [1] >= 0) {
							free [1]--;
						}
						// While not frozen (free[0] 0 or less) it hurts s.pl inside its box,
						// shifted 10 px down with a -8 vertical margin. It also freezes ZIEN and
						// JUMPMUSHROOM that touch it.
						if (free [0] <= 0) {
							int jx = 4;
							int jy = -8;
							int jt = 10;
							if (s.pl.x + s.pl.w / 2 + jx >= x - w / 2 && s.pl.x - s.pl.w / 2 - jx <= x + w / 2 && s.pl.y + s.pl.h / 2 + jy >= y - h / 2 + jt && s.pl.y - s.pl.h / 2 - jy <= y + h / 2 + jt) {
								s.pl.damage ();

								s.so.se_play (45);
							}

							for (int i1 = 0; i1 < s.eng.enemy_max; i1++) {
								if (num != i1 && s.eng.en [i1].on != 0 && s.eng.en [i1].player_have == 0) {
									if (s.eng.en [i1].type == s.eng.ZIEN || s.eng.en [i1].type == s.eng.JUMPMUSHROOM) {
										if (s.eng.en [i1].x + s.eng.en [i1].w / 2 + jx >= x - w / 2 && s.eng.en [i1].x - s.eng.en [i1].w / 2 - jx <= x + w / 2 && s.eng.en [i1].y + s.eng.en [i1].h / 2 + jy >= y - h / 2 && s.eng.en [i1].y - s.eng.en [i1].h / 2 - jy <= y + h / 2 + jt) {
											// The frozen object keeps its old type in type2, so
											// draw can show it inside the ice. create then
											// re-sizes it to 48 x 48, clears have_ok and resets
											// inversion to -1, and its ay is halved.
											s.eng.en [i1].type2 = s.eng.en [i1].type;

											s.eng.en [i1].type = s.eng.ENEMYICE;
											s.eng.en [i1].blockflag = 1;
											s.eng.en [i1].tm = 0;

											s.eng.en [i1].create ();

											s.eng.en [i1].ay = s.eng.en [i1].ay / 2.0F;
											s.so.se_play (45);
										}
									}
								}
							}
						}
					}
					// Ice block. With free[2] 1, set by SNOWMAN type2 1, it sits under normal
					// physics as a solid block. Otherwise it floats. At camposy 400 or more it
					// pushes ay upward: by 0.3 while sinking, 0.05 while rising. Above that, from
					// tm 24, ay is zeroed so it rests near that line; between 400 and 410 the
					// first test wins. ax decays by 0.18 toward 0.
					if (type == s.eng.ENEMYICE) {
						fly = 1;
						if (free [2] == 1) {
							fly = 0;
							blockflag = 1;
						} else {
							if (camposy >= 400) {
								if (this.ay > 0) {
									this.ay -= 0.3F;
								} else {
									this.ay -= 0.05F;
								}
							} else if (camposy <= 410 && tm >= 24) {
								this.ay = 0;
							}
							float jspeed = 0.18F;
							if (this.ax > jspeed) {
								this.ax -= jspeed;
							} else if (this.ax < -jspeed) {
								this.ax += jspeed;
							} else {
								this.ax = 0;
							}
						}
					}

					// Upward spikes. type2 2, which trap 2202 raises with ay -16, gains gravity
					// and is removed past y 900. Any NEEDLEUP is removed past 1000.
					if (type == s.eng.NEEDLEUP) {
						if (type2 == 2) {
							this.ay += s.gravity;

							if (y >= 900) {
								destroy ();
							}
						}

						if (y >= 1000) {
							destroy ();
						}

						// The hurt zone is a band on the top face: x within w/2 + 6 of the centre,
						// and feet (y + h/2) from 8 px above the top to 24 px below it. For w 160
						// that is x ± 86.
						int jy = -8;
						int jx = w / 2 + 6;
						if (s.pl.on != 0) {
							if (s.pl.x >= x - jx && s.pl.x <= x + jx && s.pl.y + s.pl.h / 2 >= y - h / 2 + jy && s.pl.y + s.pl.h / 2 <= y - h / 2 + 24) {
								s.pl.damage ();
								s.so.se_play (11);
							}
						}
						// Other objects whose feet enter the same band are destroyed, except STONE
						// and both mushrooms. The sound plays only near the view.
						for (int i = 0; i < s.eng.enemy_max; i++) {
							if (num != i && s.eng.en [i].on != 0 && s.eng.en [i].type != s.eng.STONE && s.eng.en [i].type != s.eng.JUMPMUSHROOM && s.eng.en [i].type != s.eng.SUPERJUMPMUSHROOM) {
								if (s.eng.en [i].x >= x - jx && s.eng.en [i].x <= x + jx && s.eng.en [i].y + s.eng.en [i].h / 2 >= y - h / 2 + jy && s.eng.en [i].y + s.eng.en [i].h / 2 <= y - h / 2 + 24) {
									s.eng.en [i].destroy ();

									if (camposx >= -120 && camposx <= 760) {
										s.so.se_play (11);
									}
								}
							}
						}
					}
					// Falling spikes. type2 2 gains gravity. type2 4, set by trap 2601, also caps
					// ay at 12. On passing y 480 and 1560 it releases the NEEDLEDOWN groups marked
					// type2 11 and 12 by switching them to type2 2, giving a cascade.
					if (type == s.eng.NEEDLEDOWN) {
						if (type2 == 2) {
							this.ay += s.gravity;
						}

						if (y >= 9000) {
							destroy ();
						}

						if (type2 == 4) {
							this.ay += s.gravity;
							if (ay >= 12) {
								ay = 12;
							}

							if (y >= 9900) {
								destroy ();
							}

							if (y >= 480 && s.pl.on != 0) {
								for (int i = 0; i < s.eng.enemy_max; i++) {
									if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.NEEDLEDOWN && s.eng.en [i].type2 == 11) {
										s.eng.en [i].type2 = 2;
										s.eng.en [i].fly = 1;
									}
								}
							}
							if (y >= 1560 && s.pl.on != 0) {
								for (int i = 0; i < s.eng.enemy_max; i++) {
									if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.NEEDLEDOWN && s.eng.en [i].type2 == 12) {
										s.eng.en [i].type2 = 2;
										s.eng.en [i].fly = 1;
									}
								}
							}
						}
					}


					// At tm 0 it adds a block through s.eg.blc near the pivot and spawns
					// SPLINTERALL orbiters. Radii are 40, 80 and 120 (40 and 80 for type2 40 and
					// 41), with two per radius at 0 and 180 degrees, so 6 or 4 in all. Each
					// orbiter gets this num in free[0], its radius in free[2] and its angle offset
					// in free[3].
					if (type == s.eng.ROTATION) {
						if (tm == 0) {
							s.eg.blc ((int)(x + 00 - 20), (int)(y + 6 - 20), -1, 0);

							int jcopy = 120;
							if (type2 == 40 || type2 == 41)
								jcopy = 80;

							for (int j = 40; j <= jcopy; j += 40) {
								for (int i1 = 0; i1 < 360; i1 += 180) {
									s.eng.back ();
									int i2 = s.eng.enc ((int)(this.x + 40), (int)(y - 00), s.eng.SPLINTERALL, 1);

									s.eng.en [i2].free [0] = num;
									s.eng.en [i2].free [2] = j;
									s.eng.en [i2].free [3] = i1;
								}
							}
						}
						// type2 42, set by SWITCH3, speeds the spin by 0.1 per update up to 5.
						// type2 43, set by trap 2303, slows it through zero down to -3, which
						// reverses it.
						if (type2 == 42) {
							free2 [1] += 0.1F;
							if (free2 [1] > 5) {
								free2 [1] = 5;
							}
						}
						if (type2 == 43) {
							free2 [1] -= 0.1F;
							if (free2 [1] < -3) {
								free2 [1] = -3;
							}
						}

						// free2[0] is the shared angle read by the orbiters; it keeps growing
						// without being wrapped to 360.
						free2 [0] += free2 [1];
					}
					// Orbiting or scripted spike ball. At tm 0 it copies its parent's position
					// (parent index in free[0]) as the orbit centre, so the centre does not follow
					// the parent if the parent moves later.
					if (type == s.eng.SPLINTERALL) {
						if (tm == 0) {
							free2 [0] = s.eng.en [free [0]].x;
							free2 [1] = s.eng.en [free [0]].y;
						}

						{
							int r;
							float deg;
							// type2 1 to 9 orbit at angle = parent free2[0] + free[3]. With radius
							// 80, parent angle 30 and offset 180, the ball is placed by m.cos_r
							// and m.sin_r of (80, 210). Once the parent is off, the ball stays
							// where it was.
							if (type2 >= 1 && type2 <= 9) {
								r = free [2];
								deg = s.eng.en [free [0]].free2 [0] + free [3];

								if (s.eng.en [free [0]].on != 0) {
									x = free2 [0] + m.cos_r (r, deg);
									y = free2 [1] + m.sin_r (r, deg);
								}
							}
							// type2 21, switched from 20 by trap 2504, gains gravity with ay
							// capped at 10.
							if (type2 == 21) {
								ay += s.gravity;
								if (ay >= 10)
									ay = 10;
							}
							// type2 23 and 25 (traps 2800 and 2801, which also reset tm) glide 5.3
							// per update up or down, easing by 0.1 to rest after 53 updates. The
							// tm <= 1 reset repeats the first 5.3 step, so the total travel is
							// roughly 148 px. Trap 2804 restarts tm for type2 25 and replays it.
							if (type2 == 23) {
								if (tm <= 1) {
									ay = -5.3F;
								}
								if (tm <= 180) {
									y += ay;
									ay += 0.1F;
									if (ay >= 0) {
										ay = 0;
									}
								}
							}
							if (type2 == 25) {
								if (tm <= 1) {
									ay = 5.3F;
								}
								if (tm <= 180) {
									y += ay;
									ay -= 0.1F;
									if (ay <= 0) {
										ay = 0;
									}
								}
							}
							// type2 27 and 29 (trap 2802) do the same at 3 per update, easing by
							// 0.08, which takes about 38 updates.
							float mv = 3;
							if (type2 == 27) {
								if (tm <= 1) {
									ay = -mv;
								}
								if (tm <= 180) {
									y += ay;
									ay += 0.08F;
									if (ay >= 0) {
										ay = 0f;
									}
								}
							}
							if (type2 == 29) {
								if (tm <= 1) {
									ay = mv;
								}
								if (tm <= 180) {
									y += ay;
									ay -= 0.08F;
									if (ay <= 0) {
										ay = 0f;
									}
								}
							}

							// type2 30 and 31 drift 1.2 per update down or up and wrap between y
							// -40 and 520 (480 + 40).
							float soku = 1.2F;
							if (type2 == 30) {
								y += soku;
								if (y >= 480 + 40)
									y = -40;
							}
							if (type2 == 31) {
								y -= soku;
								if (y <= -40)
									y = 480 + 40;
							}
							// type2 32, switched from 31 by trap 2803, drives ay from -1.2 toward
							// -3.6 by 0.1 per update and wraps at -40 like type2 31.
							if (type2 == 32) {
								if (tm <= 1) {
									ay = -soku;
								}

								ay -= 0.1F;
								if (ay < -soku * 3) {
									ay = -soku * 3;
								}

								if (y <= -40)
									y = 480 + 40;
							}

							// type2 80, spawned by trap 2304, slides 4 per update for tm 0 to 10,
							// 44 px in all.
							if (type2 == 80 && tm <= 10) {
								x += 4;
							}
						}
					}
					// Boss projectile, removed at tm 1000. type2 0 and 2 roll at 2.4 and hop when
					// earthflag from the last collision pass is 1: they lift 16 px with ay -9, or
					// -11 for type2 2. type2 1 flies straight at 5.6.
					if (type == s.eng.BSPLINTERALL) {
						if (tm >= 1000)
							destroy ();

						if (type2 == 0 || type2 == 2) {

							x += 2.4F * inversion;


							if (earthflag == 1) {
								y -= 16;
								ay = -9;

								if (type2 == 2) {
									ay = -11;
								}
							}
						}
						if (type2 == 1) {
							x += 5.6F * inversion;
						}
					}



					// Collected when it overlaps s.pl with 4 and 8 px margins: se_play(63), then
					// removal.
					if (type == s.eng.ITEM1) {
						int jhx = 4;
						int jhy = 8;

						if (s.pl.x + s.pl.w / 2 + jhx >= x - w / 2 && s.pl.x - s.pl.w / 2 - jhx <= x + w / 2 && s.pl.y + s.pl.h / 2 + jhy >= y - h / 2 && s.pl.y - s.pl.h / 2 - jhy <= y + h / 2) {
							s.so.se_play (63);
							destroy ();
						}
					}
					// Thrown at BOSS1. free[0] 0 means live and 1 means spent. free[1] latches one
					// hop (ay -5) the first time it lands after being put down; carrying it clears
					// the latch.
					if (type == s.eng.IRONBALL) {
						if (tm == 0) {
							free [0] = 0;
							free [1] = 0;
						}

						if (player_have == 1) {
							free [1] = 0;
						}

						if (free [1] == 0 && earthflag != 0 && player_have == 0) {
							free [1] = 1;
							ay = -5;
							s.so.se_play (62);
						}

						// When fly is 1 it moves itself with two thirds of gravity.
						if (fly == 1) {
							y += ay;
							ay += s.gravity * 2 / 3;
						}
						// While live it is kept between x 20 and 620.
						if (free [0] == 0) {
							int jyoheigth = 20;
							if (x < jyoheigth)
								x = jyoheigth;
							if (x > 640 - jyoheigth)
								x = 640 - jyoheigth;
						}

						// Airborne and not carried, it must overlap BOSS1 by at least 4 px (the
						// negative margin) to count as a hit. The ball bounces up, becomes spent
						// and can no longer be picked up, and the boss loses 1 hp and is sent to
						// pattern 99 with its pattern clock reset to -1.
						if (free [0] == 0 && earthflag == 0 && player_have == 0) {
							int jyutyu = -4;
							int jyutyu2 = -4;
							for (int i = 0; i < s.eng.enemy_max; i++) {
								if (num != i && s.eng.en [i].on != 0) {
									if (s.eng.en [i].type == s.eng.BOSS1) {
										if (s.eng.en [i].x + s.eng.en [i].w / 2 + jyutyu >= x - w / 2 && s.eng.en [i].x - s.eng.en [i].w / 2 - jyutyu <= x + w / 2 && s.eng.en [i].y + s.eng.en [i].h / 2 + jyutyu2 >= y - h / 2 && s.eng.en [i].y - s.eng.en [i].h / 2 - jyutyu2 <= y + h / 2) {
											free [0] = 1;
											s.so.se_play (61);
											fly = 1;
											ay = -4;
											have_ok = 0;

											s.eng.en [i].hp--;
											s.eng.en [i].free [1] = 99;
											s.eng.en [i].free [0] = -1;
										}
									}
								}
							}
						}
					}

					// Current. free2[0] is the push per update and becomes 0.16 when left at 0.
					// free[0] picks the direction: 0 subtracts it from s.pl.ay, 1 adds to ay, 2
					// subtracts from ax, 3 adds to ax.
					if (type == s.eng.WATERFLOW) {
						if (free2 [0] == 0) {
							free2 [0] = 0.16F;
						}

						int jxx = 4;
						int jyy = 8;
						if (s.pl.x + s.pl.w / 2 + jxx >= x - w / 2 && s.pl.x - s.pl.w / 2 - jxx <= x + w / 2 && s.pl.y + s.pl.h / 2 + jyy >= y - h / 2 && s.pl.y - s.pl.h / 2 - jyy <= y + h / 2) {
							if (free [0] == 0) {
								s.pl.ay -= free2 [0];
							}
							if (free [0] == 1) {
								s.pl.ay += free2 [0];
							}
							if (free [0] == 2) {
								s.pl.ax -= free2 [0];
							}
							if (free [0] == 3) {
								s.pl.ax += free2 [0];
							}
						}

						// FISH in the current are pushed through their baseline (free2[1]) or
						// through x instead of ay. The FISH branch rebuilds y from that baseline
						// on each idle update.
						if (camposx >= -80 && camposx <= 720) {
							for (int i = 0; i < s.eng.enemy_max; i++) {
								if (num != i && s.eng.en [i].on != 0) {
									if (s.eng.en [i].traptype == 0 && (s.eng.en [i].type == s.eng.FISH)) {
										int jx = 4;
										int jy = 8;
										if (s.eng.en [i].x + s.eng.en [i].w / 2 + jx >= x - w / 2 && s.eng.en [i].x - s.eng.en [i].w / 2 - jx <= x + w / 2 && s.eng.en [i].y + s.eng.en [i].h / 2 + jy >= y - h / 2 && s.eng.en [i].y - s.eng.en [i].h / 2 - jy <= y + h / 2) {
											if (free [0] == 0) {
												s.eng.en [i].free2 [1] -= free2 [0];
											}
											if (free [0] == 1) {
												s.eng.en [i].free2 [1] += free2 [0];
											}
											if (free [0] == 2) {
												s.eng.en [i].x -= free2 [0];
											}
											if (free [0] == 3) {
												s.eng.en [i].x += free2 [0];
											}
										}
									}
								}
							}
						}
					}


					// Spawns a WATER1 effect on every third update. It lifts things in a column 28
					// px either side and 240 px above it. s.pl gets ay -0.5 per update and
					// jumpflag 1, unless this sprinkler is being carried. Objects with fly 0,
					// traptype 0, height up to 90 that are not SAVEFLAG get the same ay push.
					if (type == s.eng.SPRINKLER) {
						if (tm % 3 == 0) {
							int ef_num = s.efg.efc ((int)x, (int)(y - 10), s.efg.WATER1, 0);
							s.efg.ef [ef_num].layer = 3;
						}

						int j = 240;
						int dhx = 28;
						if (player_have != 1) {
							if (s.pl.x >= x - dhx && s.pl.x <= x + dhx) {
								if (s.pl.y >= y - j && s.pl.y <= y) {
									s.pl.ay -= 0.5F;
									s.pl.jumpflag = 1;
								}
							}
						}

						for (int i = 0; i < s.eng.enemy_max; i++) {
							if (num != i && s.eng.en [i].on != 0 && s.eng.en [i].fly == 0 && s.eng.en [i].traptype == 0 && s.eng.en [i].h <= 90 && s.eng.en [i].type != s.eng.SAVEFLAG) {
								if (s.eng.en [i].x >= x - dhx && s.eng.en [i].x <= x + dhx) {
									if (s.eng.en [i].y >= y - j && s.eng.en [i].y <= y) {
										s.eng.en [i].ay -= 0.5F;
									}
								}
							}
						}
					}


					// free[0] drives the squash animation: a bounce sets it to 1, it counts up to
					// 12 and then returns to 0. draw shows free[0] / 3 % 4.
					if (this.type == s.eng.JUMPMUSHROOM || this.type == s.eng.SUPERJUMPMUSHROOM) {
						if (this.free [0] >= 1) {
							this.free [0]++;

							if (this.free [0] >= 12) {
								this.free [0] = 0;
							}
						}

						// The bounce zone is x within 36 of the centre, with the feet in the 24 px
						// band on top. JUMPMUSHROOM launches s.pl to ay -11.4 even while it is
						// rising. SUPERJUMPMUSHROOM needs s.pl falling (ay 0 or more) and sets ay
						// to -24.
						if (camposx >= -180 && camposx <= 820) {
							int jx = 36;
							if (s.pl.ay >= 0 || type == s.eng.JUMPMUSHROOM) {
								if (s.pl.x >= x - jx && s.pl.x <= x + jx && s.pl.y + s.pl.h / 2 >= y - h / 2 && s.pl.y + s.pl.h / 2 <= y - h / 2 + 24) {
									s.pl.ay = -11.4F;
									s.so.se_play (60);
									this.free [0] = 1;

									if (type == s.eng.SUPERJUMPMUSHROOM)
										s.pl.ay = -24;
								}
							}

							// Other objects get the same bounce, except ladders, trap zones and
							// both hot springs.
							for (int i = 0; i < s.eng.enemy_max; i++) {
								if (num != i && s.eng.en [i].on != 0) {
									int jhit = 1;
									if (s.eng.en [i].type == s.eng.LADDER || s.eng.en [i].traptype != 0) {
										jhit = 0;
									}
									if (s.eng.en [i].type == s.eng.HOTSPRINGS || s.eng.en [i].type == s.eng.HOTSPRINGS2) {
										jhit = 0;
									}
									if (jhit == 1) {
										if (s.eng.en [i].x >= x - jx && s.eng.en [i].x <= x + jx && s.eng.en [i].y + s.eng.en [i].h / 2 >= y - h / 2 && s.eng.en [i].y + s.eng.en [i].h / 2 <= y - h / 2 + 24) {
											this.free [0] = 1;
											s.eng.en [i].ay = -11.4F;
											s.so.se_play (60);

											if (type == s.eng.SUPERJUMPMUSHROOM) {
												s.eng.en [i].ay = -24;
											}
										}
									}
								}
							}
						}
					}




					// Rotor. type2 2 (trap 2002) drops under gravity. type2 3 (trap 2003, which
					// also sets tm 0) hops once with ay -8, forcing tm to 2 so the hop is not
					// repeated, then flies 4 per update to +x while falling. In both cases it is
					// removed once camposy reaches 1640.
					if (type == s.eng.WINDMILL2) {
						if (tm == 0) {
							ay = 0;
						}

						if (type2 == 2) {
							fly = 1;
							ay += s.gravity;
							y += ay;

							if (camposy >= 1640) {
								destroy ();
							}
						}

						if (type2 == 3) {
							if (tm <= 1) {
								tm = 2;
								ay = -8;
								s.so.se_play (48);
							}

							fly = 1;
							ay += s.gravity;
							x += 4;
							y += ay;

							if (camposy >= 1640) {
								destroy ();
							}
						}
					}

					// When free[0] becomes 1 it calls se_play(48), takes ay -9 and releases a FROG
					// of type2 50 at its position. After that it moves itself with a third of
					// gravity and is removed above y -280.
					if (type == s.eng.IGLOO) {
						if (free [0] == 1) {
							s.so.se_play (48);
							ay = -9;
							free [0] = 2;


							int en_num = s.eng.enc ((int)x, (int)y, s.eng.FROG, 50);
							s.eng.en [en_num].ay = 0;
						}
						if (free [0] == 2) {
							ay += s.gravity / 3;
							y += ay;

							if (y <= -280)
								destroy ();
						}
					}


					// Freezes nearby ICEWATER when s.pl lands on it while falling. free[0] is a
					// 180-update cooldown and free[1] marks that it has fired. Unless type2 is 1,
					// the mark is cleared on each update, so the tank can fire again after the
					// cooldown. type2 1 fires once and afterwards calls se_play(67) on each
					// bounce.
					if (type == s.eng.COLDTANK) {
						if (tm == 0) {
							free [0] = 0;
						}
						if (type2 != 1)
							free [1] = 0;

						int jamari = 36;
						if (s.pl.ay > 0) {
							if (s.pl.x >= x - jamari && s.pl.x <= x + jamari && s.pl.y + s.pl.h / 2 >= y - h / 2 && s.pl.y + s.pl.h / 2 <= y - h / 2 + 24) {
								s.pl.ay = -8.4F;

								if (free [1] == 1) {
									s.so.se_play (67);
								}

								if (free [0] == 0 && free [1] == 0) {
									free [0] = 1;
									s.so.se_play (66);


									for (int i = 0; i < s.eng.enemy_max; i++) {
										if (num != i && s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.ICEWATER) {
											int jhanni = 120;
											// ICEWATER whose left edge lies within 120 px of the
											// tank's centre freezes for 200 updates (240 for type2
											// 1) and restarts its 60-update fade.
											if (s.eng.en [i].x - s.eng.en [i].w / 2 >= x - jhanni && s.eng.en [i].x - s.eng.en [i].w / 2 <= x + jhanni) {
												s.eng.en [i].free [0] = 200;
												if (type2 == 1)
													s.eng.en [i].free [0] = 200 + 40;
												s.eng.en [i].free [1] = 60;
											}
										}
									}

									free [1] = 1;
								}
							}
						}

						if (free [0] >= 1) {
							free [0]++;
							if (free [0] >= 180) {
								free [0] = 0;
							}
						}

						// A snow effect every 4 updates during the first 60 of the cooldown:
						// free[0] 4, 8, ..., 60, fifteen puffs.
						if (free [0] >= 1 && free [0] <= 30 * 2 && free [0] % 4 == 0) {
							int ef_num = s.efg.efc ((int)x, (int)y, s.efg.SNOW, 10);
							s.efg.ef [ef_num].layer = 4;
						}
					}



					// Pressed from above while s.pl is falling. s.pl bounces (ay -8) and is placed
					// 50 px above. If s.st.switch_on was 0, it becomes 1 and the switch removes
					// itself. Trap 2300 sets switch_on back to 0.
					if (type == s.eng.SWITCH1) {
						int jamari = 36;
						if (s.pl.ay > 0) {
							if (s.pl.x >= x - jamari && s.pl.x <= x + jamari && s.pl.y + s.pl.h / 2 >= y - h / 2 && s.pl.y + s.pl.h / 2 <= y - h / 2 + 24) {
								s.pl.ay = -8;
								s.pl.y = y - 50;

								if (s.st.switch_on == 0) {
									s.so.se_play (64);
									s.st.switch_on = 1;
									destroy ();
								}
							}
						}
						// Near the view, grounded objects that are falling within 50 px
						// horizontally and 40 px of its height band are bounced. An object whose
						// feet enter the 24 px top band within 44 px also presses the switch.
						if (camposx >= -640 && camposx <= 640) {
							for (int i = 0; i < s.eng.enemy_max; i++) {
								if (num != i && s.eng.en [i].on != 0) {
									if (s.eng.en [i].earthflag == 1) {
										jamari = 50;
										int jalong = 40;
										if (s.eng.en [i].ay > 0) {
											if (s.eng.en [i].x >= x - jamari && s.eng.en [i].x <= x + jamari && s.eng.en [i].y + s.eng.en [i].h / 2 >= y - h / 2 - jalong && s.eng.en [i].y + s.eng.en [i].h / 2 <= y + h / 2 + jalong) {
												s.eng.en [i].ay = -8;
											}
										}
									}

									jamari = 44;
									if (s.eng.en [i].x >= x - jamari && s.eng.en [i].x <= x + jamari && s.eng.en [i].y + s.eng.en [i].h / 2 >= y - h / 2 && s.eng.en [i].y + s.eng.en [i].h / 2 <= y - h / 2 + 24) {
										s.eng.en [i].ay = -8;

										if (s.st.switch_on == 0) {
											s.so.se_play (64);
											s.st.switch_on = 1;
											destroy ();
										}
									}
								}
							}
						}
					}
					// A lift control stepped by presses. free[0] counts only updates on which
					// something is on it, and each press bounces the presser away, so successive
					// presses give: 1, lifts (earth entries with type2 2) start at lift_sp -2; 2,
					// they stop; 3, the switch removes itself.
					if (type == s.eng.SWITCH2) {
						if (tm == 0) {
							free [0] = 0;
						}

						int switchon = 0;
						int jamari = 36;
						if (s.pl.ay > 0) {
							if (s.pl.x >= x - jamari && s.pl.x <= x + jamari && s.pl.y + s.pl.h / 2 >= y - h / 2 && s.pl.y + s.pl.h / 2 <= y - h / 2 + 24) {
								s.pl.y = y - 50;
								s.pl.ay = -8;
								switchon = 1;
							}
						}
						if (camposx >= -640 && camposx <= 640) {
							for (int i = 0; i < s.eng.enemy_max; i++) {
								if (num != i && s.eng.en [i].on != 0) {
									jamari = 44;
									if (s.eng.en [i].x >= x - jamari && s.eng.en [i].x <= x + jamari && s.eng.en [i].y + s.eng.en [i].h / 2 >= y - h / 2 && s.eng.en [i].y + s.eng.en [i].h / 2 <= y - h / 2 + 24) {
										s.eng.en [i].y = y - 50;
										s.eng.en [i].ay = -8;
										switchon = 1;
									}
								}
							}
						}

						if (switchon == 1) {
							free [0]++;
							if (free [0] == 1) {
								s.so.se_play (65);

								for (int i = 0; i < s.eg.earth_max; i++) {
									if (s.eg.ea [i].on != 0 && s.eg.ea [i].type2 == 2) {
										s.eg.ea [i].lift_sp = -2;
									}
								}
							}
							if (free [0] == 2) {
								s.so.se_play (65);

								for (int i = 0; i < s.eg.earth_max; i++) {
									if (s.eg.ea [i].on != 0 && s.eg.ea [i].type2 == 2) {
										s.eg.ea [i].lift_sp = 0;
									}
								}
							}
							if (free [0] == 3) {
								s.so.se_play (92);
								destroy ();
							}
						}
					}
					// Pressing it gives s.pl a small bounce (ay -2) and moves ROTATION objects of
					// type2 40 to 42, which speeds up their spin.
					if (type == s.eng.SWITCH3) {
						if (tm == 0) {
							free [0] = 0;
						}

						int switchon = 0;
						int jamari = 36;
						if (s.pl.ay > 0) {
							if (s.pl.x >= x - jamari && s.pl.x <= x + jamari && s.pl.y + s.pl.h / 2 >= y - h / 2 && s.pl.y + s.pl.h / 2 <= y - h / 2 + 24) {
								s.pl.y = y - 50;
								s.pl.ay = -2;
								s.so.se_play (64);
								switchon = 1;
							}
						}

						if (switchon == 1) {
							for (int i = 0; i < s.eng.enemy_max; i++) {
								if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.ROTATION && s.eng.en [i].type2 == 40) {
									s.eng.en [i].type2 = 42;
								}
							}
						}
					}
					// jmarix -20 narrows the grab zone by 20 px on each side. A grab puts s.pl in
					// its LADDER state and stops it. type2 1 and 3 then become type2 2 and start
					// falling; type2 1 also drops a 320-wide NEEDLEDOWN from y -60 above it.
					if (type == s.eng.LADDER) {
						int jmarix = -20; 
						int jmariy = 4;

						if (tm == 0) {
							h = 160;
						}
						if (s.pl.player_have == 0) {
							if (type2 <= 1 || type2 == 3) {
								if (s.pl.x + s.pl.w / 2 + jmarix >= x - w / 2 && s.pl.x - s.pl.w / 2 - jmarix <= x + w / 2 && s.pl.y + s.pl.h / 2 + jmariy >= y - h / 2 && s.pl.y - s.pl.h / 2 - jmariy <= y + h / 2) {
									s.pl.type = s.pl.LADDER;
									s.pl.ax = 0;
									s.pl.ay = 0;
									s.pl.jumpframe = 100;

									s.so.se_play (46);

									if (type2 == 1) {
										type2 = 2;
										ay = 0;

										int en_num = s.eng.enc ((int)(x - 0), -60, s.eng.NEEDLEDOWN, 0);
										s.eng.en [en_num].w = 320;
										s.eng.en [en_num].fly = 0;
									}
									if (type2 == 3) {
										type2 = 2;
										ay = 0;
									}
								}
							}
						}

						// A falling ladder moves itself with gravity, capped at 6 per update.
						// type2 2 fails the grab test above, so it cannot be grabbed again.
						if (type2 == 2) {
							y += ay;
							ay += s.gravity;

							if (ay >= 6) {
								ay = 6;
							}
						}
					}


					// Checkpoint. It takes effect only when its type2 is higher than s.save_flag,
					// so checkpoints can only advance: touching flag 3 after flag 5 does nothing.
					// A touch stores the position, resets s.wrap_x and shows a SAVEPOINT effect.
					if (type == s.eng.SAVEFLAG) {
						int jx = 24;
						if (s.save_flag < type2) {
							if (s.pl.x >= x - jx && s.pl.x <= x + jx && s.pl.y + s.pl.h / 2 >= y - h / 2 && s.pl.y - s.pl.h / 2 <= y + h / 2) {
								s.save_x = (int)x;
								s.save_y = (int)y;

								s.save_flag = type2;
								s.wrap_x = 0;

								s.so.se_play (42);

								s.efg.efc ((int)x, (int)(y - 10), s.efg.SAVEPOINT, 0);
							}
						}
					}


					// type2 0 waits for s.pl within 24 px horizontally; a touch sets type2 1 and
					// starts s.pl.goaltm at 0. While goaltm is 0 or more, free[0] counts. On its
					// first count se_play(42) runs unless autoplay is on, and draw waves the flag.
					if (type == s.eng.GOALFLAG) {
						if (tm == 0) {
							free [0] = 0;
						}

						int jx = 24;
						if (type2 == 0) {
							if (s.pl.x >= x - jx && s.pl.x <= x + jx && s.pl.y + s.pl.h / 2 >= y - h / 2 && s.pl.y - s.pl.h / 2 <= y + h / 2) {
								type2 = 1;

								s.pl.goaltm = 0;
							}
						}
						if (s.pl.goaltm >= 0) {
							free [0]++;

							if (free [0] == 1 && s.pl.autoplay == 0) {
								s.so.se_play (42);
							}
						}
					}


					// Triggers when s.pl.x lies between x - 150 and x + 30. After 10 updates it
					// runs 3 px per update toward -x.
					if (type == s.eng.FAKEFLAG) {
						int jx = 90;
						int jyoheigth = 60;
						if (type2 == 0) {
							if (s.pl.x >= x - jx - jyoheigth && s.pl.x <= x + jx - jyoheigth) {
								type2 = 1;
								this.tm = 0;
								this.inversion = -1;
							}
						}
						if (type2 == 1 && tm >= 10) {
							x += 3 * inversion;
						}
					}

					// free[0] arms the object once it has been carried. After it is let go,
					// flydecision returning 1 sets off the blast. destroy runs first, so the
					// object's own slot fails the on test in the loops below.
					if (type == s.eng.BOMB2 || type == s.eng.BREAKSPRINKLER) {
						if (tm == 0) {
							free [0] = 0;
							free [1] = 0;
						}

						if (player_have == 1) {
							fly = 1;
							free [0] = 1;
						}

						// The blast reach is bomblen + 1 = 81 px, centre to centre. Blocks in
						// reach are destroyed, objects get explode_break(40), and s.pl is damaged.
						int bomblen = 80;
						if (player_have == 0 && free [0] == 1) {
							if (this.flydecision () == 1) {
								this.destroy ();

								s.so.se_play (43);

								s.efg.efc ((int)x, (int)y, s.efg.EXPLODE, 0);

								for (int i = 0; i < s.eg.block_max; i++) {
									if (s.eg.bl [i].on != 0) {
										int x1, y1, x2, y2, w1, w2;
										x1 = (int)x;
										y1 = (int)y;
										w1 = bomblen;
										x2 = (int)s.eg.bl [i].x;
										y2 = (int)s.eg.bl [i].y;
										w2 = 1;
										if ((m.pow2 (x2 - x1) + m.pow2 (y2 - y1)) <= (m.pow2 (w2 + w1))) {
											s.eg.bl [i].destroy ();
										}
									}
								}

								for (int i = 0; i < s.eng.enemy_max; i++) {
									if (s.eng.en [i].on != 0) {
										int x1, y1, x2, y2, w1, w2;
										x1 = (int)x;
										y1 = (int)y;
										w1 = bomblen;
										x2 = (int)s.eng.en [i].x;
										y2 = (int)s.eng.en [i].y;


										// GOALFLAG is measured from its lower end (y + h/2) rather
										// than its centre, because its box is 240 tall.
										if (s.eng.en [i].type == s.eng.GOALFLAG) {
											y2 += s.eng.en [i].h / 2;
										}

										w2 = 1;


										// HOTSPRINGS, HOTSPRINGS2 and ICEWATER are left out of the
										// blast.
										int jh = 1;
										if (s.eng.en [i].type == s.eng.HOTSPRINGS)
											jh = 0;

										if (s.eng.en [i].type == s.eng.HOTSPRINGS2)
											jh = 0;

										if (s.eng.en [i].type == s.eng.ICEWATER)
											jh = 0;


										if (jh == 1 && (m.pow2 (x2 - x1) + m.pow2 (y2 - y1)) <= (m.pow2 (w2 + w1))) {
											s.eng.en [i].explode_break (40);
										}
									}
								}

								if (s.pl.on != 0) {
									int x1, y1, x2, y2, w1, w2;
									x1 = (int)x;
									y1 = (int)y;
									w1 = bomblen;
									x2 = (int)s.pl.x;
									y2 = (int)s.pl.y;
									w2 = 1;
									if ((m.pow2 (x2 - x1) + m.pow2 (y2 - y1)) <= (m.pow2 (w2 + w1))) {
										s.pl.damage ();
									}
								}
							}
						}

						// While flying it gains gravity, with ay capped at 12.
						if (fly == 1) {
							ay += s.gravity;
							if (ay >= 12) {
								ay = 12;
							}
						}
					}

					// Rolling snowball. free2[0] is the hurt radius: 40, growing 0.15 per update
					// to about 85 at tm 300. free2[1] is the speed: 0.1, growing 0.02 per update
					// to about 3.7 at tm 180. free2[2] accumulates distance for the rolling sound,
					// and free2[3] is the draw spin.
					if (type == s.eng.SNOWBALL) {
						if (tm == 0) {
							free2 [0] = 40;
							free2 [1] = 0.1F;

							y -= 15;

							free2 [3] = 0;
							free2 [2] = 30;
						}

						if (tm <= 300) {
							free2 [0] += 0.15F;
							free2 [3] += 2;
						}

						if (tm <= 180) {
							y -= 0.15F;
							free2 [1] += 0.02F;
						}

						// Until tm 174 it moves along angle 225 through m.cos_r and m.sin_r, then
						// along 180 until tm 228. From tm 210 it also falls with half gravity.
						if (tm <= 174) {
							float kaku = 225;
							x += m.cos_r (free2 [1], kaku);
							y += m.sin_r (free2 [1], kaku);
						} else if (tm <= 300) {
							if (tm <= 228)
								x += m.cos_r (free2 [1], 180);

							if (tm >= 210) {
								y += ay;
								ay += s.gravity / 2;
							}
						}

						// Each time the accumulator passes 30 it wraps and se_play(69) runs, so
						// the sound quickens as the ball speeds up. Starting the accumulator at 30
						// makes the first call happen on tm 0.
						if (tm <= 210) {
							free2 [2] += free2 [1];

							float max = 30;
							if (free2 [2] > max) {
								free2 [2] -= max;
								s.so.se_play (69);
								s.so.se_wait (69, 1);
							}
						}

						{
							// s.pl is damaged inside the current radius plus 1.
							int x1, y1, x2, y2, w1;
							x1 = (int)x;
							y1 = (int)y;
							w1 = (int)free2 [0];

							x2 = (int)s.pl.x;
							y2 = (int)s.pl.y;

							int w2 = 1;

							if ((m.pow2 (x2 - x1) + m.pow2 (y2 - y1)) <= (m.pow2 (w2 + w1))) {
								s.pl.damage ();
							}
						}
					}
					// Set off by traps 2502 and 2503, which write free[0] = 1. type2 0 releases a
					// ZIEN hopping at ay -9. type2 1 releases an ENEMYICE holding a ZIEN with
					// free[2] 1, which makes it a grounded solid block. The snowman then removes
					// itself and leaves four SNOWBREAK effects with parameters -1, -2, 1 and 2.
					if (type == s.eng.SNOWMAN) {
						if (free [0] == 1) {
							s.so.se_play (23);

							int slot = 0;
							if (type2 == 0) {
								slot = s.eng.enc ((int)x, (int)(y + 24), s.eng.ZIEN, 0);
								s.eng.en [slot].ay = -9;
							}
							if (type2 == 1) {
								slot = s.eng.enc ((int)x, (int)(y + 24), s.eng.ENEMYICE, s.eng.ZIEN);
								s.eng.en [slot].ay = -6;

								s.eng.en [slot].free [2] = 1;
							}

							free [0] = 2;
							this.destroy ();

							int ex, ey;
							ex = (int)x;
							ey = (int)y;

							for (int i = -1; i <= 1; i += 2) {
								slot = s.efg.efc (ex, ey, s.efg.SNOWBREAK, i);
								s.efg.ef [slot].layer = 3;

								slot = s.efg.efc (ex, ey, s.efg.SNOWBREAK, i * 2);
								s.efg.ef [slot].layer = 3;
							}
						}
					}



					// Spawned when LASTBOSS is defeated. ax starts at 0.6 and loses 0.008 per
					// update, so after 75 updates (about 22 px toward +x) it turns and drifts
					// toward -x. ay is 0.2, or -0.2 when it starts at y 240 or more.
					if (type == s.eng.MELLON) {
						if (tm == 0) {
							ax = 0.6F;
							ay = 0.2F;

							free [0] = 0;
							if (y >= 240) {
								ay *= -1;

								free [0] = 1;
							}
						}

						x += ax;
						y += ay;

						ax -= 0.008F;



						{
							int jhx = 4;
							int jhy = 8;

							// Touching it sets s.ending_type 1, and letting it pass x -80 sets 0.
							// Both start s.pl autoplay 20.
							if (s.pl.x + s.pl.w / 2 + jhx >= x - w / 2 && s.pl.x - s.pl.w / 2 - jhx <= x + w / 2 && s.pl.y + s.pl.h / 2 + jhy >= y - h / 2 && s.pl.y - s.pl.h / 2 - jhy <= y + h / 2) {
								s.so.se_play (63);
								s.pl.autoplay = 20;
								s.pl.tm = 0;
								s.ending_type = 1;

								destroy ();
							}
						}

						if (x <= -80) {
							s.pl.autoplay = 20;
							s.pl.tm = 0;
							s.ending_type = 0;

							destroy ();
						}
					}
					// type2 2, set by trap 2200, slides toward -x, accelerating 0.2 per update up
					// to 4. It damages s.pl below it when its x is 390 or less, it moves at 0.4 or
					// faster, and s.pl.x is between 330 and 390.
					if (type == s.eng.BLOCKFAKE) {
						if (type2 == 2) {
							ax -= 0.2F;
							if (ax <= -4) {
								ax = -4;
							}

							if (x <= 390 && ax <= -0.4F) {
								if (s.pl.x >= 330 && s.pl.x <= 390) {
									if (s.pl.y >= y) {
										s.so.se_play (10);
										s.pl.damage ();
									}
								}
							}
						}
						// x follows ax whatever type2 is, so run's ground friction can slow the
						// slide.
						x += ax;
					}
					// type2 2, set by trap 2205, rises with ay decreasing 0.04 per update and is
					// removed above y -80.
					if (type == s.eng.BLOCKFAKE2) {
						if (type2 == 2) {
							ay -= 0.04F;

							y += ay;

							if (y <= -80) {
								destroy ();
							}
						}
					}

					// On first contact, with its bottom edge extended 10 px, it sets s.pl.type to
					// STICK. It also fires a CANNONBULLET of type2 1 from 480 px on s.pl's +x
					// side. That bullet moves 4 per update toward -x and arrives after about 120
					// updates.
					if (type == s.eng.BLOCKFAKE3) {
						if (tm == 0) {
							this.free [0] = 0;
						}

						if (this.free [0] == 0) {
							int jhx = 4;
							int jhy = 8;

							if (s.pl.x + s.pl.w / 2 + jhx >= x - w / 2 && s.pl.x - s.pl.w / 2 - jhx <= x + w / 2 && s.pl.y + s.pl.h / 2 + jhy >= y - h / 2 && s.pl.y - s.pl.h / 2 - jhy <= y + h / 2 + 10) {
								this.free [0] = 1;

								s.pl.type = s.pl.STICK;

								s.eng.enc ((int)(s.pl.x + 480), (int)(s.pl.y - 5), s.eng.CANNONBULLET, 1);
								s.so.se_play (21);
							}
						}
					}

					// Moves 12 per update toward +x and is removed outside x -40..680. On a
					// LASTBOSS with hp left, a centre distance within 64 (32 + 32) costs the boss
					// 1 hp and removes the shot. At 0 hp the boss becomes blockflag 2 and enters
					// pattern 98.
					if (type == s.eng.PLAYERSHOT) {
						x += 12;

						if (x >= 640 + 40 || x <= -40) {
							destroy ();
						}

						for (int i = 0; i < s.eng.enemy_max; i++) {
							if (s.eng.en [i].on != 0 && this.num != i && s.eng.en [i].type == s.eng.LASTBOSS) {
								int x1 = (int)x;
								int y1 = (int)y;
								int w1 = 32;
								int x2 = (int)s.eng.en [i].x;
								int y2 = (int)s.eng.en [i].y;
								int w2 = 32;

								if (s.eng.en [i].hp > 0) {
									if ((m.pow2 (x2 - x1) + m.pow2 (y2 - y1)) <= (m.pow2 (w2 + w1))) {
										s.eng.en [i].hp--;
										destroy ();

										s.so.se_play (59);
										s.so.se_wait (59, 1);

										if (s.eng.en [i].hp <= 0) {
											s.eng.en [i].blockflag = 2;

											s.eng.en [i].free [1] = 98;
											s.eng.en [i].free [0] = -1;
										}
									}
								}
							}
						}
					}

					// Three-hit boss. free[1] is the pattern, free[0] the pattern clock
					// incremented at the end of the branch, and free[2] alternates jump kinds.
					// free[3] marks the climb after a hit, and free[5] latches the landing shake.
					// The first fight (s.talksave[0] 0) runs intro pattern -1; later fights show
					// the life bar at once.
					if (type == s.eng.BOSS1) {
						if (tm == 0) {
							this.hp = 3;
							this.hp_max = hp;

							this.free [0] = 0;
							this.free [1] = 0;
							this.free [2] = 0;

							if (s.talksave [0] == 0) {
								this.free [1] = -1;
								s.talksave [0] = 1;
							} else {
								int ef_num = s.efg.efc (0, 0, s.efg.BOSSLIFE, 0);
								s.efg.ef [ef_num].free [0] = this.num;
							}
						}

						int jpatan = this.free [1];
						int jpatan_tm = this.free [0];

						if (jpatan == -2 && tm == 0) {
							s.efg.efc ((int)x, (int)y, s.efg.BOSSEXPLODE, 0);
						}

						// Intro. The boss drops from y -1100 at x 560 while s.pl is placed at
						// (-40, 360) under autoplay 2. Landing calls g.swing_set and pops a
						// grounded s.pl up. Hint 10 appears at 200 and the BOSSLIFE effect bound
						// to num at 201. At 240 control returns and pattern 0 begins.
						if (jpatan == -1) {
							if (jpatan_tm == 0) {
								x = 640 - 80;
								y = -1100;

								s.pl.tm = 0;
								s.pl.x = -40;
								s.pl.y = 360;
								s.pl.autoplay = 2;
							}

							if (this.earthflag == 1 && free [5] == 0) {
								free [5] = 1;
								g.swing_set (2, 6, 36);
								s.so.se_play (17);

								if (s.pl.earthflag == 1) {
									s.pl.ay = -6;
								}
							}

							if (jpatan_tm == 200) {
								s.hint_on (10);
							}
							if (jpatan_tm == 201) {
								int ef_num = s.efg.efc (0, 0, s.efg.BOSSLIFE, 0);
								s.efg.ef [ef_num].free [0] = this.num;
							}
							if (jpatan_tm == 240) {
								s.pl.autoplay = 0;

								free [1] = 0;
								free [0] = -1;
							}
						}
						// Pattern 0 waits 30 updates and then moves to pattern 1.
						if (jpatan == 0) {
							if (jpatan_tm >= 30) {
								this.free [1] = 1;

								this.free [0] = -1;
							}
						}
						// Pattern 1 throws rolling BSPLINTERALL at 40, 120 and 200 with ay -1 -
						// m.rand(8). It drops an IRONBALL from (40, -60) at 280 and moves to
						// pattern 2 at 320.
						if (jpatan == 1) {
							if (jpatan_tm >= 40 && jpatan_tm <= 200 && jpatan_tm % 80 == 40) {
								s.so.se_play (1);

								s.eng.back ();
								int en_num = s.eng.enc ((int)this.x, (int)this.y, s.eng.BSPLINTERALL, 0);
								s.eng.en [en_num].ay = -1 - m.rand (8);
							}
							if (jpatan_tm >= 320) {
								this.free [1] = 2;

								this.free [0] = -1;
							}
							if (jpatan_tm == 280) {
								s.eng.back ();
								s.eng.enc (40, -60, s.eng.IRONBALL, 0);
							}
						}

						// Pattern 3 follows the first hit. It throws hopping type2 2 balls at 40,
						// 110, 180, 250 and 320, and flat type2 1 shards at 200, 270 and 340. It
						// fires an aimed shot every 120 while s.pl.x is 60 or less, drops the
						// IRONBALL from (600, -60) at 460, and moves to pattern 4 at 480.
						if (jpatan == 3) {
							if (jpatan_tm >= 40 && jpatan_tm <= 320 && jpatan_tm % 70 == 40) {
								s.so.se_play (1);
								s.so.se_wait (1, 0);

								s.eng.back ();
								int ji = s.eng.enc ((int)this.x, (int)this.y, s.eng.BSPLINTERALL, 2);
								s.eng.en [ji].ay = -2;
								s.eng.en [ji].inversion = this.inversion;
							}

							int shard_tm = 200;
							if (jpatan_tm == shard_tm + 0 || jpatan_tm == shard_tm + 70 || jpatan_tm == shard_tm + 140) {
								s.so.se_play (1);
								s.so.se_wait (1, 0);

								s.eng.back ();
								int yy = (int)y;
								int ji = s.eng.enc ((int)this.x, yy + 20, s.eng.BSPLINTERALL, 1);
								s.eng.en [ji].inversion = this.inversion;
								s.eng.en [ji].fly = 1;
							}

							if (jpatan_tm % 120 == 0 && s.pl.x <= 60) {
								s.eng.back ();
								int en_num = s.eng.enc ((int)this.x, (int)this.y, s.eng.ENEMYSHOT, 0);
								s.eng.en [en_num].th = m.search (x, y, s.pl.x, s.pl.y);
								s.eng.en [en_num].sp = 6;

								s.so.se_play (1);
								s.so.se_wait (1, 0);
							}

							if (jpatan_tm >= 480) {
								this.free [1] = 4;

								this.free [0] = -1;
							}
							if (jpatan_tm == 460) {
								s.eng.back ();
								s.eng.enc (600, -60, s.eng.IRONBALL, 0);
							}
						}

						// Pattern 5 follows the second hit. It throws type2 2 balls at 80, 140,
						// ..., 440, and flat shards every 30 updates from 125 to 455 at height y +
						// (t * 2 % 100 - 80); t = 125 gives y - 30. At 480 it faces s.pl if s.pl
						// is on the +x side, at 520 it fires one aimed shot if facing +x, the
						// IRONBALL drops at 540, and pattern 6 begins at 560.
						if (jpatan == 5) {
							if (jpatan_tm >= 40 && jpatan_tm <= 460 && jpatan_tm % 60 == 20) {
								s.so.se_play (1);
								s.so.se_wait (1, 0);

								int ik = 2;

								s.eng.back ();
								int ji = s.eng.enc ((int)this.x, (int)this.y, s.eng.BSPLINTERALL, ik);
								s.eng.en [ji].ay = -2;
								s.eng.en [ji].inversion = this.inversion;
							}


							if (jpatan_tm >= 120 && jpatan_tm <= 460 && jpatan_tm % 30 == 5) {
								s.so.se_play (1);
								s.so.se_wait (1, 0);

								s.eng.back ();
								int yy = (int)(y + (jpatan_tm * 2 % 100 - 80));
								int ji = s.eng.enc ((int)this.x, yy, s.eng.BSPLINTERALL, 1);
								s.eng.en [ji].inversion = this.inversion;
								s.eng.en [ji].fly = 1;
							}

							if (jpatan_tm == 480) {
								if (this.x < s.pl.x)
									this.inversion = 1;
							}
							if (jpatan_tm == 480 + 40) {
								if (this.inversion == 1) {
									float aim_th = m.search (x, y, s.pl.x, s.pl.y);
									for (int j = 0; j <= 0; j += 16) {
										s.eng.back ();
										int en_num = s.eng.enc ((int)this.x, (int)this.y, s.eng.ENEMYSHOT, 0);
										s.eng.en [en_num].th = aim_th + j;
										s.eng.en [en_num].sp = 6;
									}

									s.so.se_play (1);
									s.so.se_wait (1, 0);
								}
							}

							if (jpatan_tm >= 480 + 40 * 2) {
								this.free [1] = 6;

								this.free [0] = -1;
							}

							if (jpatan_tm == 480 + 40 * 2 - 20) {
								s.eng.back ();
								s.eng.enc (40, -60, s.eng.IRONBALL, 0);
							}
						}

						// Patterns 2, 4 and 6 are the jumping loop. The clock restarts at 90, so
						// the loop repeats until an IRONBALL hit moves the boss to pattern 99. The
						// walls at x 20 and 620 turn it around.
						if (jpatan == 2 || jpatan == 4 || jpatan == 6) {
							if (this.x < 20) {
								this.x = 20;
								this.inversion = 1;
							}

							if (this.x > 640 - 20) {
								this.x = 640 - 20;
								this.inversion = -1;
							}

							if (jpatan_tm == 0) {
								this.free2 [0] = 0;
							}
							// At 20 the jump kind alternates through free[2]. 0 gives a high jump:
							// ay -12 with step 4, or 4.8 in pattern 6. 1 gives a jump aimed at
							// s.pl: ay -9 with step 3.2, or 2.4 in pattern 6. Pattern 6 also aims
							// the high jump.
							if (jpatan_tm == 20) {
								if (this.free [2] == 0) {
									this.ay = -12;
									this.free2 [0] = 4;

									float saix = 4.8F;
									if (jpatan == 6) {
										this.free2 [0] = saix;
									}

									s.so.se_play (0);
								}

								if (this.free [2] == 1) {
									if (this.x < s.pl.x) {
										this.inversion = 1;
									} else {
										this.inversion = -1;
									}

									this.ay = -9;



									float sai = 3.2F;
									if (jpatan == 6) {
										sai = 2.4F;
									}
									this.free2 [0] = sai;

									s.so.se_play (0);
								}

								if (jpatan == 6) {
									if (this.x < s.pl.x) {
										this.inversion = 1;
									} else {
										this.inversion = -1;
									}
								}

								if (this.free [2] == 0) {
									this.free [2] = 1;
								} else if (this.free [2] == 1) {
									this.free [2] = 0;
								}
							}


							// Patterns 4 and 6 fire one aimed shot at clock 60, at speed 5 and 6.
							if (jpatan == 4) {
								if (jpatan_tm % 90 == 60) {
									s.eng.back ();
									int en_num = s.eng.enc ((int)this.x, (int)this.y, s.eng.ENEMYSHOT, 0);
									s.eng.en [en_num].th = m.search (x, y, s.pl.x, s.pl.y);
									s.eng.en [en_num].sp = 5;

									s.so.se_play (55);
									s.so.se_wait (55, 0);
								}
							}
							if (jpatan == 6) {
								if (jpatan_tm % 90 == 60) {
									s.eng.back ();
									int en_num = s.eng.enc ((int)this.x, (int)this.y, s.eng.ENEMYSHOT, 0);
									s.eng.en [en_num].th = m.search (x, y, s.pl.x, s.pl.y);
									s.eng.en [en_num].sp = 6;

									s.so.se_play (55);
									s.so.se_wait (55, 0);
								}
							}

							// Horizontal travel uses free2[0], and only while airborne, so each
							// jump moves it free2[0] px per update until it lands.
							if (this.earthflag == 0) {
								this.x += free2 [0] * this.inversion;
							}

							if (jpatan_tm >= 90) {
								this.free [0] = -1;
							}
						}

						// Pattern 99 follows a hit. With hp left, at 90 it climbs 6 per update
						// until y -60, then re-enters from y -120. At hp 2 it comes from x 30
						// facing +x into pattern 3; at hp 1 from x 610 facing -x into pattern 5.
						// The clock is set to -61, so the new pattern spends 60 updates at
						// negative times. Clearing free[5] lets the landing shake play again.
						if (jpatan == 99) {
							if (jpatan_tm == 90) {
								if (this.hp >= 1) {
									this.ay = -8;
									this.free [3] = 1;
								}
							}

							if (jpatan_tm >= 90) {
								if (this.free [3] == 1) {
									y -= 6;
									ay -= s.gravity / 2;
								}
							}

							// At hp 0: s.pl autoplay 10 at 60, BOSSEXPLODE at 50, and removal at
							// 195 while a BOSSLIFE effect is active.
							if (this.hp <= 0) {
								if (jpatan_tm == 90 - 30) {
									s.pl.autoplay = 10;
									s.pl.tm = 0;
								}
								if (jpatan_tm == 90 - 40) {
									s.efg.efc ((int)this.x, (int)this.y, s.efg.BOSSEXPLODE, 0);
								}
								if (jpatan_tm == 90 + 105) {
									for (int j = 0; j < s.efg.effect_max; j++) {
										if (s.efg.ef [j].on != 0 && s.efg.ef [j].type == s.efg.BOSSLIFE) {
											destroy ();
										}
									}
								}
							}

							if (y <= -60 && this.free [3] == 1) {
								this.free [3] = 0;
								this.free [5] = 0;
								if (this.hp == 2) {
									this.x = 30;
									this.y = -120;
									this.inversion = 1;
									this.free [1] = 3;
									this.free [0] = -60 - 1;
								}
								if (this.hp == 1) {
									this.x = 640 - 30;
									this.y = -120;
									this.inversion = -1;
									this.free [1] = 5;
									this.free [0] = -60 - 1;
								}
							}
						}

						// Landing shake for the re-entries in patterns 3 and 5.
						if (jpatan == 3 || jpatan == 5) {
							if (this.earthflag == 1 && free [5] == 0) {
								free [5] = 1;
								g.swing_set (2, 6, 36);
								s.so.se_play (17);

								if (s.pl.earthflag == 1) {
									s.pl.ay = -6;
								}
							}
						}

						this.free [0] += 1;
					}

					// type2 0 starts with hp 100 and blockflag 2. On stage 8, floor 0 it bobs
					// around y 340. The first meeting (s.talksave[1] 0) runs an intro like
					// BOSS1's. Pattern 0 shows hint 12 at 90, and at 92 calls s.waitactSet(9, 60)
					// with a 60-update FADE_OUT.
					if (type == s.eng.BOSS2) {
						if (type2 == 0) {
							if (tm == 0) {
								this.hp = 100;
								this.hp_max = hp;

								this.free [0] = 0;
								this.free [1] = 0;
								this.free [2] = 0;

								blockflag = 2;

								if (s.talksave [1] == 0) {
									this.free [1] = -1;
									s.talksave [1] = 1;
								}
							}

							if (s.stage == 8 && s.floor == 0) {
								y = 340 + m.sin_r (10, tm % 360);
							}

							int jpatan = this.free [1];
							int jpatan_tm = this.free [0];

							if (jpatan == -1) {
								if (jpatan_tm == 0) {
									x = 640 - 80;

									s.pl.tm = 0;
									s.pl.x = -40;
									s.pl.y = 360;
									s.pl.autoplay = 2;
								}

								if (jpatan_tm == 160) {
									s.hint_on (11);
								}
								if (jpatan_tm == 160 + 1) {
									int ef_num = s.efg.efc (0, 0, s.efg.BOSSLIFE, 0);
									s.efg.ef [ef_num].free [0] = this.num;
								}

								if (jpatan_tm == 240) {
									s.pl.autoplay = 0;

									free [1] = 0;
									free [0] = -1;
								}
							}
							if (jpatan == 0) {
								if (jpatan_tm == 90) {
									s.hint_on (12);
								}
								if (jpatan_tm == 90 + 2) {
									s.waitactSet (9, 60);
									s.efg.back ();
									s.efg.efc ((int)this.x, (int)this.y, s.efg.FADE_OUT, 60);
								}
							}

							this.free [0] += 1;
						}
						// type2 1 is a scripted run starting at (200, 340). From tm 60, ax grows
						// by 0.12 per update, and fixed tm windows nudge ay up or down.
						if (type2 == 1) {
							if (tm == 0) {
								this.hp = 100;
								this.hp_max = hp;

								this.x = 200;
								this.y = 340;
							}

							int jstart = 60;

							if (tm >= jstart) {
								float sp = 0.12F;

								if (tm >= jstart && tm <= 2000 + jstart) {
									this.ax += sp;
								}

								if (tm >= 120 + jstart && tm <= 240 + jstart) {
									this.ay -= sp;
								}
								if (tm >= 900 + jstart && tm <= 960 + jstart) {
									this.ay += sp;
								}

								if (tm >= 1400 + jstart && tm <= 1480 + jstart) {
									this.ay += sp;
								}

								if (tm >= 1560 + jstart && tm <= 1680 + jstart) {
									this.ay -= sp;
								}
								if (tm >= 1680 + jstart && tm <= 1740 + jstart) {
									this.ay += sp;
								}

								if (tm >= 1800 + jstart && tm <= 1860 + jstart) {
									this.ay -= sp;
								}
								if (tm >= 1920 + jstart && tm <= 1980 + jstart) {
									this.ay += sp;
								}
								// It is removed once s.pl.goaltm is 0 or more. At tm 2300 it gives
								// every active GOALFLAG explode_break(40).
								if (s.pl.goaltm >= 0) {
									destroy ();
								}
								if (tm == 2300 && on != 0) {
									for (int j = 0; j < s.eng.enemy_max; j++) {
										if (s.eng.en [j].on != 0 && s.eng.en [j].type == s.eng.GOALFLAG) {
											s.eng.en [j].explode_break (40);
										}
									}
								}


								// Speed limits by tm: ±2 up to 1300, 4 up to 1630, eased down to
								// 2.4 by 0.24 per update up to 2300, then 6.
								if (tm <= 1300) {
									if (ax > 2) {
										ax = 2;
									}
									if (ax < -2) {
										ax = -2;
									}
								} else if (tm <= 1630) {
									if (ax > 4) {
										ax = 4;
									}
								} else if (tm <= 2300) {
									if (ax > 2.4F) {
										ax -= sp * 2;
										if (ax < 2.4F) {
											ax = 2.4F;
										}
									}
								} else {
									if (ax > 6) {
										ax = 6;
									}
								}


								// ay is held to ±2 and pulled toward 0 by 0.04 per update, so a
								// window adding 0.12 nets 0.08 per update.
								if (ay > 2) {
									ay = 2;
								} else if (ay < -2) {
									ay = -2;
								} else if (ay > 0.04F) {
									ay -= 0.04F;
								} else if (ay < -0.04F) {
									ay += 0.04F;
								} else {
									ay = 0;
								}
							}
						}
					}

					// free[7] is set to 0 on tm 0, and with it at 0 se_play(47) runs on each
					// update where earthflag is 1.
					if (type == s.eng.BOSS3) {
						if (tm == 0) {
							this.free [7] = 0;
						}

						if (this.free [7] == 0 && this.earthflag == 1) {
							s.so.se_play (47);
						}

						// type2 0 intro, on the first meeting (s.talksave[2] 0). The boss waits
						// hidden at y -140 until 390 with s.pl under autoplay 3. Hints 14 and 15
						// appear at 391 and 481. From 482 it dashes 12 per update toward +x until
						// within 70 px of s.pl's -x side, then starts BattleFADE once through the
						// free[2] latch. At 560 it calls s.waitactSet(10, 10).
						if (type2 == 0) {

							if (tm == 0) {
								this.hp = 100;
								this.hp_max = this.hp;

								this.free [0] = 0;
								this.free [1] = 0;

								blockflag = 2;

								if (s.talksave [2] == 0) {
									this.free [1] = -1;
									s.talksave [2] = 1;
								}
							}

							int jpatan = this.free [1];
							int jpatan_tm = this.free [0];

							if (jpatan == -1) {
								if (jpatan_tm == 0) {
									x = 80;
									this.inversion = 1;

									s.pl.tm = 0;
									s.pl.x = -40;
									s.pl.y = 360;
									s.pl.autoplay = 3;
								}

								if (jpatan_tm <= 390) {
									y = -140;
								}

								if (jpatan_tm == 391) {
									s.hint_on (14);
								}

								if (jpatan_tm == 481) {
									s.hint_on (15);
								}

								if (jpatan_tm == 482) {
									s.so.se_play (48);
								}
								if (jpatan_tm >= 482) {
									if (this.free [2] == 0) {
										if (x < s.pl.x - 70) {
											x += 12;
										} else {
											if (this.free [2] == 0) {
												this.free [2] = 1;
												s.efg.efc (0, 0, s.efg.BattleFADE, 0);
											}
										}
									}
								}

								if (jpatan_tm == 480 + 80) {
									s.waitactSet (10, 10);
								}
							}

							this.free [0] += 1;
						}
					}

					// Final fight, hp 168. free[1] is the pattern and free[0] its clock. free[3]
					// is the movement mode: 0 patrol, 1 brake, 2 pattern-driven, -1 frozen.
					// free[4] and free[5] are the patrol directions, and free[7] is the aim mode
					// of pattern 10.
					if (type == s.eng.LASTBOSS) {
						if (type2 == 0) {
							if (tm == 0) {
								this.hp = 168;
								this.hp_max = this.hp;

								this.free [0] = 0;
								this.free [1] = 1;
								this.free [3] = 0;
								this.free [4] = 1;
								this.free [5] = 1;

								this.ax = 0;
								this.ay = 0;
							}

							if (tm == 0) {
								int ef_num = s.efg.efc (0, 0, s.efg.BOSSLIFE, 0);
								s.efg.ef [ef_num].free [0] = this.num;
							}

							// Nothing moves before tm 40. phase = (150 - hp) / 15 + 1, with
							// integer division truncating toward zero. hp 168 gives 0, 150 gives
							// 1, 120 gives 3, and 45 or less gives 8 after the clamp.
							if (tm >= 40) {
								int phase = (150 - hp) / 15 + 1;
								if (phase > 8) {
									phase = 8;
								}


								// Patrol. ax flips direction at x 570 (jlen 0), with acceleration
								// 0.04 capped at 2. ay swings between y 120 and 360, with
								// acceleration 0.04 + 0.008 * (phase + 1) capped at 2 + 0.2 *
								// (phase + 1); phase 3 gives 0.072 and 2.8.
								if (this.free [3] == 0) {
									int jlen = 0;
									int x_base = 640 - 70;
									if (this.x <= x_base - jlen) {
										this.free [4] = 1;
									}
									if (this.x >= x_base + jlen) {
										this.free [4] = -1;
									}

									float spx = 0.04F;
									if (this.free [4] == 1) {
										this.ax += spx;
									}
									if (this.free [4] == -1) {
										this.ax -= spx;
									}

									float maxx = 2;
									if (this.ax > maxx) {
										this.ax = maxx;
									}
									if (this.ax < -maxx) {
										this.ax = -maxx;
									}

									int jleny = 120;
									int y_base = 240;
									if (this.y <= y_base - jleny) {
										this.free [5] = 1;
									}
									if (this.y >= y_base + jleny) {
										this.free [5] = -1;
									}

									float spy = 0.04F + 0.008F * (phase + 1);
									if (this.free [5] == 1) {
										this.ay += spy;
									}
									if (this.free [5] == -1) {
										this.ay -= spy;
									}

									float maxy = 2 + 0.2F * (phase + 1);
									if (this.ay > maxy) {
										this.ay = maxy;
									}
									if (this.ay < -maxy) {
										this.ay = -maxy;
									}
								}

								// Brake: ax and ay each shrink by 0.03 per update down to 0.
								if (this.free [3] == 1) {
									float spx = 0.03F;
									if (this.ax > spx) {
										this.ax -= spx;
									} else if (this.ax < -spx) {
										this.ax += spx;
									} else {
										this.ax = 0;
									}

									float spy = 0.03F;
									if (this.ay > spy) {
										this.ay -= spy;
									} else if (this.ay < -spy) {
										this.ay += spy;
									} else {
										this.ay = 0;
									}
								}

								int jpatan = this.free [1];
								int jpatan_tm = this.free [0];
								// Pattern 98 is set by PLAYERSHOT at 0 hp. The boss is frozen,
								// BOSSEXPLODE appears at 60, and at 203 a MELLON is spawned, the
								// boss is removed and the active BOSSLIFE effects are destroyed.
								if (jpatan == 98) {
									if (jpatan_tm <= 1) {
										this.ax = 0;
										this.ay = 0;
										this.free [3] = -1;
									}

									if (jpatan_tm == 60) {
										s.efg.efc ((int)this.x, (int)this.y, s.efg.BOSSEXPLODE, 0);
									}
									if (jpatan_tm == 60 + 143) {
										s.eng.enc ((int)this.x, (int)this.y, s.eng.MELLON, 0);
										destroy ();

										for (int i = 0; i < s.efg.effect_max; i++) {
											if (s.efg.ef [i].on != 0 && s.efg.ef [i].type == s.efg.BOSSLIFE) {
												s.efg.ef [i].destroy ();
											}
										}
									}
								}
								// The pattern cycle is 1, 10, 2, 11, 3, 12 and back to 1, ending
								// at clock 276, 347, 269, 389, 319 and 219. Pattern 1 fires
								// straight shots (th 180, speed 6) at clock % 60 of 0, 12 and 24,
								// adding 36 in phases 3 to 7. In phase 8 these are type2 10 shots
								// that steer vertically toward s.pl.
								if (jpatan == 1) {
									int janplen = 24;

									if (phase >= 3 && phase <= 7) {
										janplen = 36;
									}

									for (int i = 0; i <= janplen; i += 12) {
										if (jpatan_tm % 60 == i) {
											s.eng.back ();
											int ss = s.eng.enc ((int)this.x, (int)this.y, s.eng.ENEMYSHOT, 0);
											s.eng.en [ss].th = 180;
											s.eng.en [ss].sp = 6;

											s.so.se_play (55);
											s.so.se_wait (55, 1);

											if (phase >= 8) {
												s.eng.en [ss].type2 = 10;
											}
										}
									}

									if (jpatan_tm >= 360 - 20 - 32 - 24 - 8) {
										this.free [0] = -1;
										this.free [1] = 10;
									}
								}
								// Pattern 2 fires fans at clock % 120 of 0, 24, 48 and 72. In
								// phase 2 or lower it fires two shots at 180 ± 18; in phases 3 to
								// 5, three at -36, 0 and 36; from phase 6, four at -36, -12, 12
								// and 36.
								if (jpatan == 2) {
									for (int i = 0; i <= 72; i += 24) {
										if (jpatan_tm % 120 == i) {
											int step_th = 36;
											int min_th = -36;
											int max_th = 36;

											if (phase <= 2) {
												min_th = -18;
												max_th = 18;
											}
											if (phase >= 3 && phase <= 5) {
												step_th = 36;
											}
											if (phase >= 6) {
												step_th = 24;
											}

											for (int j = min_th; j <= max_th; j += step_th) {
												s.eng.back ();
												int ss = s.eng.enc ((int)this.x, (int)this.y, s.eng.ENEMYSHOT, 0);
												s.eng.en [ss].th = 180 + j;
												s.eng.en [ss].sp = 5;

												s.so.se_play (55);
												s.so.se_wait (55, 1);
											}
										}
									}

									if (jpatan_tm >= 360 - 20 - 32 - 24 - 15) {
										this.free [0] = -1;
										this.free [1] = 11;
									}
								}
								// Pattern 3 fires aimed bursts at clock % 80 of 0 to jslt in steps
								// of 10: 4 shots up to phase 2, 5 in phases 3 to 5, 6 from phase
								// 6. From phase 3 the shots start still and accelerate by asp
								// (0.05, then 0.1) up to the ENEMYSHOT cap of 7.
								if (jpatan == 3) {
									int jslt = 30;
									if (phase >= 3 && phase <= 5) {
										jslt = 40;
									}
									if (phase >= 6) {
										jslt = 50;
									}

									for (int i = 0; i <= jslt; i += 10) {
										if (jpatan_tm % 80 == i) {
											s.eng.back ();
											int ss = s.eng.enc ((int)this.x, (int)this.y, s.eng.ENEMYSHOT, 0);
											s.eng.en [ss].th = m.search (x, y, s.pl.x, s.pl.y);
											s.eng.en [ss].sp = 5.5F;

											s.so.se_play (55);
											s.so.se_wait (55, 1);

											if (phase >= 3 && phase <= 5) {
												s.eng.en [ss].sp = 0;
												s.eng.en [ss].asp = 0.05F;
											}
											if (phase >= 6) {
												s.eng.en [ss].sp = 0;
												s.eng.en [ss].asp = 0.1F;
											}
										}
									}

									if (jpatan_tm >= 360 - 20 - 32 - 24 + 35) {
										this.free [0] = -1;
										this.free [1] = 12;
									}
								}
								// Pattern 10 brakes at 10 and picks the aim mode from phase. From
								// 40 to 100 the boss swoops: the second m.sin_r argument, (t - 40)
								// * 90 / 60, rises from 0 to 90 (t 70 gives 45). The first
								// argument is fixed at 40 from the gap to x 570 + m.rand2(10) and
								// the gap to s.pl.y.
								if (jpatan == 10) {
									if (jpatan_tm == 0 + 10) {
										this.free [3] = 1;

										this.free [7] = 0;
										if (phase >= 3 && phase <= 5) {
											this.free [7] = 1;
										}
										if (phase >= 6) {
											this.free [7] = 2;
										}
									}

									int jgb = 40;
									int jgb2 = 60;

									if (jpatan_tm == jgb) {
										this.free2 [0] = this.x;
										this.free2 [1] = this.y;

										this.free2 [2] = 640 - 60 + m.rand2 (10) - x;
										this.free2 [3] = s.pl.y - y;
									}

									if (jpatan_tm >= jgb && jpatan_tm <= jgb + jgb2) {
										this.x = this.free2 [0] + m.sin_r (this.free2 [2], (jpatan_tm - jgb) * 90 / jgb2);
										this.y = this.free2 [1] - m.sin_r (this.free2 [3], (jpatan_tm - jgb) * 90 / jgb2);
									}

									// At 110 it releases two ENEMYSHOT, of type2 1 and 2, that act
									// as droppers.
									if (jpatan_tm == 40 + 20 + 50) {
										for (int j = 1; j <= 2; j++) {
											s.eng.back ();
											int ss = s.eng.enc ((int)this.x, (int)this.y, s.eng.ENEMYSHOT, j);
											s.eng.en [ss].th = 180;
											s.eng.en [ss].sp = 3;

											s.so.se_play (57);
										}
									}

									// Each dropper with tm 20 to 188 drops a speed-3 shot every 12
									// updates: 14 drops, at tm 24 to 180. The shot is aimed at
									// s.pl offset by +30 degrees for type2 1 and -30 for type2 2.
									// Aim mode 1 aims straight at s.pl, and mode 2 aims at the
									// point (480, boss y). This scan runs only during pattern 10.
									for (int j = 0; j < s.eng.enemy_max; j++) {
										if (s.eng.en [j].tm >= 20 && s.eng.en [j].tm <= 188 && s.eng.en [j].on != 0 && s.eng.en [j].type == s.eng.ENEMYSHOT) {
											if (s.eng.en [j].type2 == 1 || s.eng.en [j].type2 == 2) {
												if (s.eng.en [j].tm % 12 == 0) {
													s.eng.back ();
													int ss = s.eng.enc ((int)s.eng.en [j].x, (int)s.eng.en [j].y, s.eng.ENEMYSHOT, 0);
													s.eng.en [ss].th = m.search (s.eng.en [j].x, s.eng.en [j].y, s.pl.x, s.pl.y) - (-90 + s.eng.en [j].type2 * 60);
													s.eng.en [ss].sp = 3;

													if (free [7] == 1) {
														s.eng.en [ss].th = m.search (s.eng.en [j].x, s.eng.en [j].y, s.pl.x, s.pl.y);
													}
													if (free [7] == 2) {
														s.eng.en [ss].th = m.search (s.eng.en [j].x, s.eng.en [j].y, 480, y);
													}
												}
											}
										}
									}

									// Patrol resumes at 180.
									if (jpatan_tm == 180) {
										this.free [3] = 0;
									}

									if (jpatan_tm >= 360 - 20 - 32 - 24 + 63) {
										this.free [0] = -1;
										this.free [1] = 2;
									}
								}
								// Pattern 11 is a charge. It brakes at 0, and at 10 takes manual
								// control with ax 4 easing by 0.06. At 60, ax jumps to -12 and
								// then gains 0.116 per update until 200, passing 0 near 163 and
								// ending near 4.4. From 10 to 300 it tracks s.pl.y with 0.12
								// acceleration capped at 4, and patrol resumes at 240.
								if (jpatan == 11) {
									int jdump = 0;

									if (jpatan_tm == jdump) {
										this.free [3] = 1;
									}
									if (jpatan_tm == jdump + 10) {
										this.free [3] = 2;

										this.ax = 4;
									}
									if (jpatan_tm >= jdump + 10 && jpatan_tm <= jdump + 60) {
										this.ax += -0.06F;
										if (this.ax <= 0) {
											this.ax = 0;
										}
									}
									if (jpatan_tm == jdump + 60) {
										this.ax = -12;

										s.so.se_play (56);
									}
									if (jpatan_tm >= jdump + 60 && jpatan_tm <= jdump + 200) {
										this.ax += 0.116F;
									}

									if (jpatan_tm == 240) {
										this.free [3] = 0;
									}
									if (jpatan_tm >= jdump + 10 && jpatan_tm <= jdump + 300) {
										float spy = 0.12F;
										if (s.pl.y < this.y) {
											ay -= spy;
										}
										if (s.pl.y > this.y) {
											ay += spy;
										}

										float maxy = 4;
										if (this.ay > maxy) {
											this.ay = maxy;
										}
										if (this.ay < -maxy) {
											this.ay = -maxy;
										}
									}

									// From phase 2, aimed bursts start at clock 120, at clock % 80
									// of 0 to 30 (0 to 50 from phase 6), with speed 4 (6 from
									// phase 6).
									if (phase >= 2 && jpatan_tm >= 120) {
										int jslt = 30;
										if (phase >= 6) {
											jslt = 50;
										}
										for (int i = 0; i <= jslt; i += 10) {
											if (jpatan_tm % 80 == i) {
												s.eng.back ();
												int ss = s.eng.enc ((int)this.x, (int)this.y, s.eng.ENEMYSHOT, 0);
												s.eng.en [ss].th = m.search (x, y, s.pl.x, s.pl.y);
												s.eng.en [ss].sp = 4;

												s.so.se_play (55);
												s.so.se_wait (55, 1);

												if (phase >= 6) {
													s.eng.en [ss].sp = 6;
												}
											}
										}
									}

									if (jpatan_tm >= 360 + 29) {
										this.free [0] = -1;
										this.free [1] = 3;
									}
								}
								// Pattern 12 waits first. While y is 180 or less or 300 or more at
								// clock 1, the clock is pushed back by one, holding it at 1 until
								// the patrol brings the boss into that band.
								if (jpatan == 12) {
									if (jpatan_tm == 0 + 1) {
										if (this.y <= 180 || this.y >= 300) {
											this.free [0] -= 1;
										}
									}

									if (jpatan_tm == 10) {
										this.free [3] = 1;
									}

									// At 40 it fires a full ring every wayn degrees. The default
									// is 24 shots. Phase 2 or lower gives 15 shots that start at
									// 0.3 and accelerate by 0.06. From phase 6 it gives 60 shots,
									// and the five aimed within 16 degrees of 180 (168 to 192)
									// start at 0.2 as type2 4 with asp 0.02.
									if (jpatan_tm == 40) {
										int wayn = 15;
										if (phase <= 2) {
											wayn = 24;
										}
										if (phase >= 6) {
											wayn = 6;
										}

										for (int i = 0; i < 360; i += wayn) {
											s.eng.back ();
											int ss = s.eng.enc ((int)this.x, (int)this.y, s.eng.ENEMYSHOT, 0);
											s.eng.en [ss].th = i;
											s.eng.en [ss].sp = 2.4F;
											s.so.se_play (58);

											if (phase <= 2) {
												s.eng.en [ss].sp = 0.3F;
												s.eng.en [ss].asp = 0.06F;
											}
											if (phase >= 6 && i >= 180 - 16 && i <= 180 + 16) {
												s.eng.en [ss].sp = 0.2F;
												s.eng.en [ss].type2 = 4;
												s.eng.en [ss].asp = 0.02F;
											}
										}
									}

									// Patrol resumes at 130.
									if (jpatan_tm == 130) {
										this.free [3] = 0;
									}
									if (jpatan_tm >= 360 - 20 - 32 - 24 - 65) {
										this.free [0] = -1;
										this.free [1] = 1;
									}
								}

								this.free [0] += 1;
							}
						}
						// Cut-scene version for the first meeting (s.talksave[3] 0), with s.pl
						// under autoplay 4 and hint 18 at 200. The boss then accelerates toward +x
						// and -y, capped at 10. A BOSS3 of type2 2 appears at (160, -320) at 320,
						// hint 19 at 480 and a WING effect at 510. At 780 it calls
						// s.waitactSet(12, 60) and starts a fade.
						if (type2 == 1) {
							if (tm == 0) {
								this.free [0] = 0;
								this.free [1] = 0;
								this.free [2] = 0;

								if (s.talksave [3] == 0) {
									this.free [1] = -1;
									s.talksave [3] = 1;
								}
							}

							int jpatan = this.free [1];
							int jpatan_tm = this.free [0];

							if (jpatan == -1) {
								if (jpatan_tm == 0) {
									s.pl.tm = 0;
									s.pl.x = -40;
									s.pl.y = 360;
									s.pl.autoplay = 4;
								}

								if (jpatan_tm == 0 + 200) {
									s.hint_on (18);
								}

								if (jpatan_tm >= 0 + 200 + 1) {
									this.ax += 0.08F;
									this.ay -= 0.04F;

									if (this.ax >= 10) {
										this.ax = 10;
									}
									if (this.ay <= -10) {
										this.ay = -10;
									}
								}

								if (jpatan_tm == 320) {
									int en_num = s.eng.enc (160, -320, s.eng.BOSS3, 2);
									s.eng.en [en_num].inversion = 1;
								}

								if (jpatan_tm == 480) {
									s.hint_on (19);
								}
								if (jpatan_tm == 480 + 30) {
									int oo = s.efg.efc (180, 340, s.efg.WING, 0);
									s.eng.en [oo].inversion = 1;

									s.so.se_play (1);
								}

								if (jpatan_tm == 480 + 30 + 270) {
									{
										s.waitactSet (12, 60);
										s.efg.back ();
										s.efg.efc ((int)this.x, (int)this.y, s.efg.FADE_OUT, 60);
									}
								}
							}
							this.free [0] += 1;
						}

						// Entry version. If s.talksave[3] is 1 or less, it plays a 240-update
						// entrance from (240, 520) under autoplay 5; otherwise it goes straight to
						// type2 0. Either way it switches with tm -1, so on the next update type2
						// 0's tm == 0 setup runs and replaces hp 1000 with 168.
						if (type2 == 2) {
							if (tm == 0) {
								this.hp = 1000;
								this.hp_max = this.hp;

								this.free [0] = 0;
								this.free [1] = 0;
								this.free [2] = 0;

								if (s.talksave [3] <= 1) {
									this.free [1] = -1;
									s.talksave [3] = 2;

									s.pl.tm = 0;
									s.pl.autoplay = 5;
								} else {
									ax = 0;
									ay = 0;

									this.free [0] = -1;
									type2 = 0;
									tm = -1;
								}
							}

							int jpatan = this.free [1];
							int jpatan_tm = this.free [0];

							if (jpatan == -1) {
								if (jpatan_tm == 0) {
									x = 240;
									y = 480 + 40;

									ax = 6;
									ay = -4;
								}

								// From 21, the entrance velocity (ax 6, ay -4) decays by 0.08 and
								// 0.04 per update down to 0.
								if (jpatan_tm >= 0 + 21) {
									this.ax -= 0.08F;
									this.ay += 0.04F;
									if (this.ax < 0) {
										this.ax = 0;
									}
									if (this.ay > 0) {
										this.ay = 0;
									}
								}

								if (jpatan_tm == 0 + 240) {
									free [0] = -1;
									type2 = 0;

									ax = 0;
									ay = 0;
									tm = -1;
								}
							}

							this.free [0] += 1;
						}
					}

					// Generic bullet. sp grows by asp up to 7, and the position moves by m.cos_r
					// and m.sin_r of sp and th. It is removed when camposx is 760 or more or -120
					// or less, when camposy is 680 or more or -200 or less, or when flydecision
					// returns 1.
					if (type == s.eng.ENEMYSHOT) {
						this.sp += this.asp;
						if (this.sp > 7) {
							this.sp = 7;
						}

						x += m.cos_r (this.sp, this.th);
						y += m.sin_r (this.sp, this.th);

						if (camposx >= 760 || camposx <= -120 || camposy >= 680 || camposy <= -200) {
							this.destroy ();
						}

						if (this.flydecision () == 1) {
							this.destroy ();
						}

						// type2 1 and 2, the LASTBOSS droppers, set ay to -5.4 or 5.4 at tm 0 and
						// shift it by 0.06 toward the other sign on each update.
						if (type2 == 1 || type2 == 2) {
							int dir = 1;
							if (type2 == 2)
								dir = -1;
							if (this.tm == 0) {
								this.ay = -5.4F * dir;
							}

							this.ay += 0.06F * dir;
						}

						// type2 10 steers ay toward s.pl.y by 0.12 per update, within ±4.
						if (type2 == 10) {
							float spy = 0.12F;

							if (s.pl.y < this.y) {
								ay -= spy;
							}
							if (s.pl.y > this.y) {
								ay += spy;
							}

							float maxy = 4;
							if (ay > maxy) {
								ay = maxy;
							}
							if (ay < -maxy) {
								ay = -maxy;
							}
						}
					}
				} else {
					// Trap branch. traptype 1 rises 4 per update while tm is 10 or less, 44 px in
					// all. traptype 2 keeps fly 0 and caps ay at 8 before gravity is added, so its
					// ay stays within 8 plus one gravity step.
					if (this.traptype == 1) {
						if (this.tm <= 10) {
							this.y -= 4;
						}
					}
					if (this.traptype == 2) {
						this.fly = 0;

						if (this.ay >= 8) {
							this.ay = 8;
						}
					}
				}

				// enemyDecision checks chara_type 1 before turning an object around on a side hit.
				// earthflag is cleared here and set again by the collision calls below
				// (enemyDecision sets it on landing).
				this.chara_type = 1;
				this.chara_type2 = this.type;
				this.earthflag = 0;

				if (this.fly == 0) {
					decision ();

					// GOALFLAG gets decision but skips the pass that treats other objects as
					// blocks.
					if (type != s.eng.GOALFLAG)
						enemyDecision ();
				}

				// Ground friction: ax moves 0.1 toward 0 on updates where a landing was found, and
				// values within 0.1 become 0.
				if (fly == 0 && this.earthflag != 0) {
					float jspeed = 0.1F;
					if (this.ax > jspeed) {
						this.ax -= jspeed;
					} else if (this.ax < -jspeed) {
						this.ax += jspeed;
					} else {
						this.ax = 0;
					}
				}

				// A carried object sits centred above s.pl with a 16 px gap and copies its facing.
				if (player_have == 1 && s.pl.on != 0) {
					x = s.pl.x;
					y = s.pl.y - s.pl.h / 2 - h / 2 - 16;
					inversion = s.pl.inversion;
				}

				// Gravity for fly 0 objects, with ay capped at 12. On stage 3, floor 0, two thirds
				// of it is taken back, leaving one third.
				if (this.fly == 0) {
					this.ay += s.gravity;

					if (s.stage == 3 && s.floor == 0)
						this.ay -= s.gravity * 2 / 3;

					if (this.ay >= 12) {
						this.ay = 12;
					}
				}
			}
		}

		// These counters run even when on is 0.
		if (norangwait >= -1) {
			norangwait -= 1;
		}
		// While the countdown runs the object is held at blockflag 2. It is destroyed on the
		// update where the counter reads 0, and the counter then rests at -1.
		if (explode_break_tm >= 0) {
			blockflag = 2;

			if (explode_break_tm == 0) {
				destroy ();
			}
			explode_break_tm--;
		}

		// tm stops at 100001.
		if (tm <= 100000) {
			this.tm++;
		}
	}

	/// <summary>
	/// Fires the event for a trap code. For 1999 the receiver is the object that entered the zone,
	/// and only BREAKSPRINKLER and WINDMILL2 are switched off. For the other codes handled here,
	/// the receiver turns itself off (on = 0), and its x and y anchor whatever it spawns. The
	/// parameter hides the traptype field.
	/// </summary>
	public void traphit (int traptype) {
		if (traptype == 1999) {
			if (this.type == s.eng.BREAKSPRINKLER) {
				on = 0;
			}
			if (this.type == s.eng.WINDMILL2) {
				on = 0;
			}
		}

		if (traptype == 2001) {
			this.on = 0;

			// 2001 calls s.eng.tc with 1 at 36 px below, puts the result on layer 3, and calls
			// se_play(1) and se_wait(1, 60).
			int en_num = s.eng.tc ((int)x, (int)(y + 36), 1, 0);
			s.eng.en [en_num].layer = 3;
			s.so.se_play (1);
			s.so.se_wait (1, 60);
		}
		// 2002 and 2003 act on waiting rotors (WINDMILL2 type2 1). 2002 drops them (type2 2, layer
		// 2), and 2003 launches them (type2 3, tm 0). Both set blockflag 3.
		if (traptype == 2002) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.WINDMILL2 && s.eng.en [i].type2 == 1) {
					s.eng.en [i].type2 = 2;

					s.eng.en [i].layer = 2;
					s.eng.en [i].blockflag = 3;
				}
			}
		}
		if (traptype == 2003) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.WINDMILL2 && s.eng.en [i].type2 == 1) {
					s.eng.en [i].type2 = 3;
					s.eng.en [i].tm = 0;

					s.eng.en [i].blockflag = 3;
				}
			}
		}
		// 2004 reveals hidden blocks (type NONE, type2 1) as APPEAR blocks with hidden 2, then
		// calls s.eng.tc with 2 at 960 px above.
		if (traptype == 2004) {
			on = 0;
			for (int i = 0; i < s.eg.block_max; i++) {
				if (s.eg.bl [i].on != 0 && s.eg.bl [i].type == s.eg.NONE && s.eg.bl [i].type2 == 1) {
					s.eg.bl [i].type2 = 0;
					s.eg.bl [i].type = s.eg.APPEAR;
					s.eg.bl [i].hidden = 2;
				}
			}

			s.eng.tc ((int)x, (int)(y - 960 - 0), 2, 0);
		}

		// 2005 pops a ZIEN up from y 400 at x + 120, lifted 16 px with ay -6.6.
		if (traptype == 2005) {
			on = 0;

			int en_num = s.eng.enc ((int)x + 40 * 2 + 40, 400, s.eng.ZIEN, 0);
			s.eng.en [en_num].y -= 16;
			s.eng.en [en_num].ay = -6.6F;

			s.so.se_play (46);
		}
		if (traptype == 2006) {
			on = 0;

			s.eng.enc ((int)x, -60, s.eng.ARAMAKI, 0);
		}
		// 2007 pops three ZIEN the same way, at x, x + 40 and x + 80.
		if (traptype == 2007) {
			on = 0;

			for (int i = 1; i <= 3; i++) {
				int en_num = s.eng.enc ((int)x - 40 + 40 * i, 400, s.eng.ZIEN, 0);
				s.eng.en [en_num].y -= 16;
				s.eng.en [en_num].ay = -6.6F;
			}
		}

		// 2008 throws a FROG of type2 2 up from x + 70, 60 px below, with ay -8.
		if (traptype == 2008) {
			on = 0;

			int en_num = s.eng.enc ((int)(x + 70), (int)(y + 60), s.eng.FROG, 2);
			s.eng.en [en_num].ay = -8;
			s.so.se_play (19);
		}
		// 2200 starts waiting BLOCKFAKE (type2 1 or less) sliding.
		if (traptype == 2200) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.BLOCKFAKE && s.eng.en [i].type2 <= 1) {
					s.eng.en [i].type2 = 2;
				}
			}
		}

		if (traptype == 2201) {
			on = 0;

			s.eng.enc ((int)x, (int)(y + 40), s.eng.KILLERFLOWER, 0);
		}

		// 2202 launches waiting NEEDLEUP (type2 1) upward with ay -16.
		if (traptype == 2202) {
			on = 0;

			s.so.se_play (48);

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.NEEDLEUP && s.eng.en [i].type2 == 1) {
					s.eng.en [i].type2 = 2;

					s.eng.en [i].fly = 1;
					s.eng.en [i].ay = -16;
				}
			}
		}
		// 2203 and 2600 both release waiting NEEDLEDOWN (type2 1) into the falling type2 2.
		if (traptype == 2203) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.NEEDLEDOWN && s.eng.en [i].type2 == 1) {
					s.eng.en [i].type2 = 2;

					s.eng.en [i].fly = 1;
				}
			}
		}
		if (traptype == 2204) {
			on = 0;

			int en_num = s.eng.enc ((int)x, -60, s.eng.NEEDLEDOWN, 0);

			s.eng.en [en_num].type2 = 2;
			s.eng.en [en_num].fly = 1;
		}

		if (traptype == 2205) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.BLOCKFAKE2 && s.eng.en [i].type2 == 1) {
					s.eng.en [i].type2 = 2;
				}
			}
		}
		// 2206 plants four KILLERFLOWER, at x - 80, x - 30, x + 20 and x + 70.
		if (traptype == 2206) {
			on = 0;

			int ix = (int)x;
			int iy = (int)y;
			for (int i = 0; i < 4; i++) {
				s.eng.enc (ix - 80 + i * 50, iy, s.eng.KILLERFLOWER, 0);
			}
		}

		// 2300 starts idle earth entries of type2 1 lifting at lift_sp 2, marks them type2 30, and
		// clears s.st.switch_on.
		if (traptype == 2300) {
			{
				on = 0;
				for (int i = 0; i < s.eg.earth_max; i++) {
					if (s.eg.ea [i].on != 0 && s.eg.ea [i].type2 == 1 && s.eg.ea [i].lift_sp == 0) {
						s.eg.ea [i].lift_sp = 2;

						s.eg.ea [i].type2 = 30;
					}
				}

				s.st.switch_on = 0;
			}
		}

		// 2301 spawns a FISH at the trap position.
		if (traptype == 2301) {
			on = 0;

			s.so.se_play (18);
			s.eng.enc ((int)x + 00, (int)(y + 0), s.eng.FISH, 0);
		}
		if (traptype == 2302) {
			on = 0;

			int en_num = s.eng.enc ((int)(x - 00), -60, s.eng.NEEDLEDOWN, 0);
			s.eng.en [en_num].w = 280;
			s.eng.en [en_num].fly = 0;
		}
		if (traptype == 2303) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.ROTATION && s.eng.en [i].type2 == 41) {
					s.eng.en [i].type2 = 43;
				}
			}
		}
		if (traptype == 2304) {
			on = 0;

			int ix = (int)x;
			int iy = (int)y;

			for (int i = 0; i <= 2; i++) {
				int en_num = s.eng.enc (ix - 40, (iy - 40) + i * 40, s.eng.SPLINTERALL, 80);
				s.eng.en [en_num].layer = 3;
			}
		}
		if (traptype == 2305) {
			on = 0;

			int en_num = s.eng.enc ((int)(x + 20), -240, s.eng.NEEDLEDOWN, 0);
			s.eng.en [en_num].w = 280;
			s.eng.en [en_num].fly = 0;
		}

		if (traptype == 2310) {
			this.on = 0;

			int en_num = s.eng.enc (640 - 500, 312, s.eng.FROG, 0);
			s.eng.en [en_num].inversion = 1;
			s.eng.en [en_num].ay = -8;
			s.so.se_play (19);
		}

		// 2400 chains by calling s.eng.tc with 2401 at x - 240, y 240. 2401 switches earth entries
		// from traptype 59 to 60 and restarts their tm.
		if (traptype == 2400) {
			on = 0;

			s.eng.tc ((int)(x - 0 - 240), 240, 2400 + 1, 0);
		}
		if (traptype == 2401) {
			on = 0;

			for (int i = 0; i < s.eg.earth_max; i++) {
				if (s.eg.ea [i].on != 0) {
					if (s.eg.ea [i].traptype == 59) {
						s.eg.ea [i].traptype = 60;

						s.eg.ea [i].tm = 0;

						s.so.se_play (48);
					}
				}
			}
		}

		// 2500 starts the dash of FLY objects with type2 1.
		if (traptype == 2500) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.FLY && s.eng.en [i].type2 == 1) {
					s.eng.en [i].type2 = 2;
				}
			}
		}

		// 2501 adds six APPEAR blocks at x - 100, y 120 to 320 in steps of 40, and rolls a
		// SNOWBALL from x + 440.
		if (traptype == 2501) {
			on = 0;

			int jx = (int)x;
			for (int i = 120; i <= 320; i += 40) {
				int bl_num = s.eg.blc (jx - 180 + 80, i, -1, 0);

				s.eg.bl [bl_num].type = s.eg.APPEAR;
				s.eg.bl [bl_num].hidden = 2;
			}

			s.eng.enc ((int)(x + 440), 180, s.eng.SNOWBALL, 0);
		}

		// 2502 and 2503 set off the SNOWMAN objects of type2 0 and type2 1 respectively.
		if (traptype == 2502) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.SNOWMAN && s.eng.en [i].type2 == 0) {
					s.eng.en [i].free [0] = 1;
				}
			}
		}
		if (traptype == 2503) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.SNOWMAN && s.eng.en [i].type2 == 1) {
					s.eng.en [i].free [0] = 1;
				}
			}
		}

		if (traptype == 2504) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.SPLINTERALL && s.eng.en [i].type2 == 20) {
					s.eng.en [i].type2 = 21;
				}
			}
		}

		if (traptype == 2600) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.NEEDLEDOWN && s.eng.en [i].type2 == 1) {
					s.eng.en [i].type2 = 2;
					s.eng.en [i].fly = 1;
				}
			}
		}
		// 2601 turns NEEDLEDOWN of type2 10 into the cascading type2 4.
		if (traptype == 2601) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.NEEDLEDOWN && s.eng.en [i].type2 == 10) {
					s.eng.en [i].type2 = 4;
					s.eng.en [i].fly = 1;
				}
			}
		}
		if (traptype == 2602) {
			on = 0;

			s.eng.enc ((int)(x + 100), -40, s.eng.KILLERFLOWER, 2);
		}
		if (traptype == 2603) {
			on = 0;

			int en_num = s.eng.enc ((int)(x + 50), 480, s.eng.ZIEN, 0);
			s.eng.en [en_num].ay = -12;
		}
		if (traptype == 2604) {
			on = 0;

			int en_num = s.eng.enc ((int)(x + 80), 180, s.eng.KILLERFLOWER, 2);
			s.eng.en [en_num].ay = -8;
		}
		// 2605 resets block_hit_tm and hidden on blocks whose itemenemy is BOMB2.
		if (traptype == 2605) {
			on = 0;

			for (int i = 0; i < s.eg.block_max; i++) {
				if (s.eg.bl [i].on != 0 && s.eg.bl [i].itemenemy == s.eng.BOMB2) {
					s.eg.bl [i].block_hit_tm = 0;
					s.eg.bl [i].hidden = 0;
				}
			}
		}
		// 2606 extends s.stage_length by 1000.
		if (traptype == 2606) {
			on = 0;

			s.stage_length += 1000;
		}

		// 2800 to 2803 start the scripted SPLINTERALL moves by switching type2 and zeroing tm.
		// 2804 only restarts tm for type2 25, which replays its move.
		if (traptype == 2800) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.SPLINTERALL && s.eng.en [i].type2 == 22) {
					s.eng.en [i].type2 = 23;
					s.eng.en [i].tm = 0;
				}
			}
		}
		if (traptype == 2801) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.SPLINTERALL && s.eng.en [i].type2 == 24) {
					s.eng.en [i].type2 = 25;
					s.eng.en [i].tm = 0;
				}
			}
		}
		if (traptype == 2802) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.SPLINTERALL) {
					if (s.eng.en [i].type2 == 26) {
						s.eng.en [i].type2 = 27;
						s.eng.en [i].tm = 0;
					}
					if (s.eng.en [i].type2 == 28) {
						s.eng.en [i].type2 = 29;
						s.eng.en [i].tm = 0;
					}
				}
			}
		}

		if (traptype == 2803) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.SPLINTERALL && s.eng.en [i].type2 == 31) {
					s.eng.en [i].type2 = 32;
					s.eng.en [i].tm = 0;
				}
			}
		}
		if (traptype == 2804) {
			on = 0;

			for (int i = 0; i < s.eng.enemy_max; i++) {
				if (s.eng.en [i].on != 0 && s.eng.en [i].type == s.eng.SPLINTERALL && s.eng.en [i].type2 == 25) {
					s.eng.en [i].tm = 0;
				}
			}
		}
		// 2805 fires five CANNONBULLET2 of type2 2 (6 per update) toward +x from x - 360, at
		// heights 112, 172, 232, 292 and 352 (i - 8 for i from 120 to 360).
		if (traptype == 2805) {
			on = 0;

			int ix = (int)x;
			for (int i = 0; i <= 480; i += 60) {
				if (i >= 120 && i <= 360) {
					int ji = s.eng.enc (ix - 480 + 120, i - 16 + 8, s.eng.CANNONBULLET2, 2);
					s.eng.en [ji].inversion = 1;
				}
			}
		}
	}

	/// <summary>
	/// Treats other active objects with blockflag 1 that are not being carried as solid blocks for
	/// this object, taking their y 4 px lower. When falling (ay 0 or more) within their horizontal
	/// span, a top window snaps this object onto the surface, zeroes ay and sets earthflag and
	/// blockearthflag. When rising, touching the underside within 16 px pushes it below and
	/// reverses ay.
	/// </summary>
	public void enemyDecision () {
		for (int i = 0; i < s.eng.enemy_max; i++) {
			if (this.num != i && s.eng.en [i].on != 0) {
				int x1, y1, x2, y2, w1, h1, w2, h2;

				x1 = (int)this.x;
				y1 = (int)this.y;
				w1 = this.w;
				h1 = this.h;
				x2 = (int)(s.eng.en [i].x);
				y2 = (int)(s.eng.en [i].y);
				w2 = s.eng.en [i].w;
				h2 = s.eng.en [i].h;

				if (s.eng.en [i].player_have != 1) {
					if (s.eng.en [i].blockflag == 1) {
						y2 += 4;

						// The horizontal test passes when the centres are within (w1 + w2) / 2.
						// Example: w1 40 against a block at x2 200 with w2 40 covers x1 from 160
						// to 240.
						if (x1 >= x2 - w1 / 2 - w2 / 2 && x1 <= x2 + w2 + w1 / 2 - w2 / 2) {
							if (this.ay >= 0) {
								if (y1 >= y2 - h1 / 2 - 8 - h2 / 2 && y1 <= y2 - h1 / 2 + 4 - h2 / 2) {
									// Rest height is y2 - h1/2 - h2/2 - 7. Example: h1 = h2 = 40
									// on a block at y 200 (204 after the shift) gives 157, reached
									// from a window of 156 to 168.
									this.y = y2 - h1 / 2 + 1 - 8 - h2 / 2;
									this.ay = 0;

									this.earthflag = 1;
									blockearthflag = 1;
								}
							} else {
								if (y1 - h1 / 2 >= (y2 + h2) - 16 - h2 / 2 && y1 - h1 / 2 <= y2 + h2 - h2 / 2) {
									this.y = y2 + h2 + h1 / 2 + 1 - h2 / 2;

									this.ay = -this.ay;
								}
							}
						}

						// Side pushes apply only when no block top was found (blockearthflag 0).
						// Each side test uses a 16 px strip on the block's edge. A push zeroes ax
						// and, for chara_type 1, turns the object around.
						if (blockearthflag == 0) {
							if (y1 + h1 / 2 >= (y2) && y1 - h1 / 2 <= y2 + h2 - 16) //ま正面
							{
								if (x1 >= (x2 + w2) - 16 - w2 / 2 && x1 <= (x2 + w2) + w1 / 2 - w2 / 2) {
									this.x = x2 + w2 + w1 / 2 + 1 - w2 / 2;

									this.ax = 0;
									if (chara_type == 1) {
										this.inversion *= -1;
									}
								}
								if (x1 + w1 / 2 >= x2 - w2 / 2 && x1 + w1 / 2 <= x2 + 16 - w2 / 2) {
									this.x = x2 - w1 / 2 - 1 - w2 / 2;

									this.ax = 0;
									if (chara_type == 1) {
										this.inversion *= -1;
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Chooses a sprite from im.img[graph][gpt][gp] for the common types (drawon 1) and draws the
	/// rest directly. camposy carries a +6 base offset plus per-type offsets. inversion -1 uses
	/// drawImage, and other values use drawturnImage.
	/// </summary>
	public void draw () {
		if (on != 0) {
			int camposx = (int)(x - s.cam.x + s.dw / 2);
			int camposy = (int)(y - s.cam.y + s.dh / 2) + 6;

			// Fade while exploding: alpha = explode_break_tm * 250 / 40, so 40 gives 250, 20 gives
			// 125 and 0 gives 0. g.setClearre restores it at the end.
			int explode_alpha = explode_break_tm * 250 / 40;
			if (explode_break_tm >= 0) {
				g.setClear (explode_alpha);
			}

			int drawon = 0;
			int graph = 2;
			int gpt = 1;
			int gp = 0;
			if (type == s.eng.ZIEN) {
				drawon = 1;
				graph = 2;
				gpt = 1;
				// gp is the animation frame: tm % 64 / 8 cycles 0 to 7 with 8 updates per frame,
				// and tm % 32 / 4 runs twice as fast while carried.
				gp = tm % 64 / 8;
				if (player_have == 1)
					gp = tm % 32 / 4;
				
				camposy += 2;
			}
			if (type == s.eng.KILLERFLOWER) {
				drawon = 1;
				graph = 2;
				gpt = 2;
				gp = tm % 32 / 8;

				camposy += 6;
			}
			if (type == s.eng.SPLINTERALL || type == s.eng.BSPLINTERALL) {
				drawon = 1;
				graph = 3;
				gpt = 8;
				// The splinter sprite depends on the stage: (stage + 2) % 4.
				gp = (s.stage + 2) % 4;
			}
			if (type == s.eng.ITEM1) {
				drawon = 1;
				graph = 2;
				gpt = 2;
			}

			if (type == s.eng.ICEWATER) {
				g.sc (90, 120, 240);
				g.drawRect (camposx, camposy, w, h, 1, 1);

				// ICEWATER draws its water, then a white layer whose alpha tracks freezing. While
				// free[1] runs the alpha is 255 - free[1] * 4, which is 15 just after a COLDTANK
				// hit. During the last 60 frozen updates free[0] * 4 takes over. The result is
				// clamped to 0 to 255 and scaled by two thirds; idle water gives 0.
				int jclear = 0;
				if (free [1] >= 0) {
					jclear = 255 - free [1] * 4;
				}
				if (free [1] < 0) {
					jclear = 240;
				}
				if (free [0] <= 60) {
					jclear = free [0] * 4;
				}
				if (jclear < 0) {
					jclear = 0;
				}
				if (jclear > 255) {
					jclear = 255;
				}
				g.setClear (jclear * 2 / 3);

				g.sc (240);
				g.drawRect (camposx, camposy, w, h, 1, 1);

				g.setClearre ();
			}

			if (type == s.eng.SYAKIN) {
				drawon = 1;
				graph = 1;
				gpt = 0;
				gp = 0;
			}
			if (type == s.eng.SPRINKLER) {
				drawon = 1;
				graph = 3;
				gpt = 0;
				// 2 - tm % 15 / 5 steps through 2, 1, 0, changing every 5 updates.
				gp = 2 - tm % 15 / 5;
			}
			if (type == s.eng.STONE) {
				drawon = 1;
				graph = 3;
				gpt = 14;
				gp = 0;
			}

			if (type == s.eng.YOUKAN) {
				drawon = 1;
				graph = 2;
				gpt = 3;
				gp = 0;

				if (earthflag != 1) {
					gp = 2;
				}
			}

			if (type == s.eng.RAMMING) {
				drawon = 1;
				graph = 2;
				gpt = 12;
			}
			if (type == s.eng.BACKATK) {
				drawon = 1;
				graph = 2;
				gpt = 11;
				gp = tm % 48 / 6;
				if (ax >= -0.1F && ax <= 0.1F) {
					gp = 0;
				}
			}
			if (type == s.eng.FROG) {
				drawon = 1;
				graph = 2;
				gpt = 7;
				gp = tm % 56 / 8;
				if (type2 == 2) {
					gp = tm % 42 / 6;
				}
				if (type2 == 0) {
					gp = tm % 28 / 4;
				}
			}
			if (type == s.eng.FISHING) {
				drawon = 1;
				graph = 2;
				gpt = 9;
			}
			if (type == s.eng.FISH) {
				drawon = 1;
				graph = 2;
				gpt = 3;
			}
			if (type == s.eng.BUBBLE) {
				drawon = 1;
				graph = 2;
				gpt = 3;
			}
			if (type == s.eng.URCHIN) {
				drawon = 1;
				graph = 2;
				gpt = 3;
			}
			if (type == s.eng.FLY) {
				drawon = 1;
				graph = 2;
				gpt = 8;
			}
			if (type == s.eng.PLAYERSHOT) {
				drawon = 1;
				graph = 2;
				gpt = 3;
			}
			if (type == s.eng.ENEMYSHOT) {
				drawon = 1;
				graph = 3;
				gpt = 10;
				if (free [4] == 1) {
					graph = 3;
					gpt = 10 + 1;
				}
			}
			if (type == s.eng.BOSS1) {
				drawon = 1;
				graph = 2;
				gpt = 20;
			}
			if (type == s.eng.BOSS2) {
				drawon = 1;
				graph = 2;
				gpt = 21;
			}
			if (type == s.eng.BOSS3) {
				drawon = 1;
				graph = 2;
				gpt = 22;
			}
			if (type == s.eng.LASTBOSS) {
				drawon = 1;
				graph = 2;
				gpt = 23;
			}

			if (type == s.eng.IRONBALL) {
				drawon = 1;
				graph = 3;
				gpt = 9;
			}

			// Draws the frozen type stored in type2 (ZIEN, KILLERFLOWER or JUMPMUSHROOM), turned
			// when inversion is -1, then the ice image over it. The block resting on ground
			// (free[2] 1) is drawn 8 px lower.
			if (this.type == s.eng.ENEMYICE) {
				if (free [2] == 1) {
					camposy += 8;
				}

				if (inversion == -1) {
					g.turn ();
				}

				if (type2 == s.eng.ZIEN) {
					g.drawImage (im.img [2] [1] [0], camposx, camposy);
				}
				if (type2 == s.eng.KILLERFLOWER) {
					g.drawImage (im.img [2] [2] [0], camposx, camposy);
				}
				if (type2 == s.eng.JUMPMUSHROOM) {
					g.drawImage (im.img [3] [6] [0], camposx, camposy);
				}

				g.turnre ();

				g.drawImage (im.img [3] [26] [0], camposx, camposy);
			}

			if (this.type == s.eng.GRASS) {
				if (s.stage == 99) {
					camposy += 10;
				}

				int jx = 34;
				// Three grass images, at -34, 0 and +34 from the centre.
				for (int jy = -jx; jy <= jx; jy += jx) {
					g.drawImage (im.img [6] [0] [2], camposx + jy, camposy);
				}
			}
			if (this.traptype == 1) {
				for (int i = 0; i <= 3; i++) {
					g.drawImage (im.img [1] [2] [0], camposx + i * 40 - w / 2 + 20, camposy);
				}
			}

			if (this.type == s.eng.WINDMILL) {
				g.drawImage (im.img [3] [1] [0], camposx, camposy, 1.25F, 0);
			}
			if (this.type == s.eng.WINDMILL2) {
				// The last argument, -(tm / 2 % 360), turns the rotor by half a degree per update.
				g.drawImage (im.img [3] [2] [0], camposx, camposy, 1.25F, -((this.tm / 2) % 360));
			}

			if (traptype == 2) {
				for (int i = 0; i <= 2; i++) {
					g.drawImage (im.img [1] [2] [0], camposx + i * 40 - w / 2 + 16, camposy, 1.0F, 180);
				}
			}
			if (type == s.eng.MELLON) {
				drawon = 1;
				graph = 3;
				gpt = 3;
			}

			if (type == s.eng.IGLOO) {
				drawon = 1;
				graph = 3;
				gpt = 25;
				camposy += 12;
			}
			if (type == s.eng.COLDTANK) {
				drawon = 1;
				graph = 3;
				gpt = 3;
				camposy += 5;
			}
			if (type == s.eng.WARPBOX) {
				drawon = 1;
				graph = 3;
				gpt = 3;
				camposy += 5;
			}
			if (type == s.eng.SWITCH1) {
				drawon = 1;
				graph = 3;
				gpt = +12;
				camposy += 5;
			}
			if (type == s.eng.SWITCH2) {
				drawon = 1;
				graph = 3;
				gpt = +12;
				camposy += 5;
			}
			if (type == s.eng.SWITCH3) {
				drawon = 1;
				graph = 3;
				gpt = 13;
				camposy += 5;
			}

			if (type == s.eng.SAVEFLAG) {
				drawon = 1;
				graph = 3;
				gpt = 4;
				gp = 0;
				camposy += 8;
				// The flag animates once s.save_flag has reached its type2.
				if (s.save_flag >= type2) {
					gp = tm % 12 / 3 + 1;
				}
			}

			if (type == s.eng.JUMPMUSHROOM) {
				drawon = 1;
				graph = 3;
				gpt = 6;
				// Squash frame from free[0] / 3 % 4. JUMPMUSHROOM forces its own inversion to -1
				// here, during drawing.
				gp = free [0] / 3 % 4;
				camposy += 5;

				inversion = -1;
			}
			if (type == s.eng.SUPERJUMPMUSHROOM) {
				drawon = 1;
				graph = 3;
				gpt = 7;
				gp = free [0] / 3 % 4;

				camposy += 5;
			}

			if (type == s.eng.THROWE) {
				drawon = 1;
				graph = 2;
				gpt = 10;
				gp = tm % 80 / 10;
				// free[3], written by the THROWE branch, switches to the holding sprite.
				if (free [3] >= 1) {
					gpt = 25;
					gp = 0;
				}

				camposy += 5;
			}

			if (type == s.eng.GOALFLAG) {
				drawon = 1;
				graph = 3;
				gpt = 5;

				camposx += 5;
				camposy += 9;

				// The cloth waves through frames 1 to 4 once free[0] has started counting after
				// the goal.
				int wave = 0;
				if (free [0] >= 1) {
					wave = tm % 24 / 6 + 1;
				}

				g.drawImage (im.img [3] [17] [wave], camposx + w + 16, camposy - h / 2 + 56);
			}

			if (type == s.eng.ARAMAKI) {
				drawon = 1;
				graph = 2;
				gpt = 15;

				camposy += 10;
			}

			if (type == s.eng.BOMB1) {
				drawon = 1;
				graph = 3;
				gpt = 8;
				camposy += 5;
			}

			if (type == s.eng.BOMB2) {
				// BOMB2 uses a different sprite once armed (free[0] 1), shifted 8 px against its
				// facing.
				if (free [0] == 0) {
					drawon = 1;
					graph = 2;
					gpt = 5;
					gp = tm % 120 / 30;

					camposy += 6;
				} else {
					drawon = 1;
					graph = 2;
					gpt = 30;
					gp = tm % 24 / 6;
					camposx -= 8 * inversion;
				}
			}
			if (type == s.eng.BREAKSPRINKLER) {
				drawon = 1;
				graph = 2;
				gpt = 5;
			}

			if (this.type == s.eng.SNOWBALL) {
				g.sc (240);
				// SNOWBALL is scaled by radius / 60 (40 gives about 0.67), with free2[3] as the
				// spin.
				g.drawImage (im.img [3] [27] [0], camposx, camposy, free2 [0] / 60, free2 [3]);
			}
			if (this.type == s.eng.SNOWMAN) {
				drawon = 1;
				graph = 2;
				gpt = 14;
			}

			if (type == s.eng.CANNONBULLET) {
				drawon = 1;
				graph = 2;
				gpt = 6;
			}
			if (type == s.eng.CANNONBULLET2) {
				drawon = 1;
				graph = 2;
				gpt = 13;
			}
			if (type == s.eng.BLOCKFAKE) {
				for (int i = 0; i <= 2; i++) {
					g.drawImage (im.img [0] [14] [0], camposx, camposy + i * 40 - 40 + 2);
				}
			}
			if (type == s.eng.BLOCKFAKE2) {
				for (int i = 0; i <= 2; i++) {
					g.drawImage (im.img [1] [3] [0], camposx + i * 40 - 40, camposy);
				}
			}
			if (type == s.eng.BLOCKFAKE3) {
				g.drawImage (im.img [1] [0] [0], camposx, camposy);
			}
			if (type == s.eng.NEEDLEUP) {
				// Spike rows repeat one 40 px image w / 40 times, so a 160-wide needle draws 4 and
				// a 320-wide one draws 8.
				for (int i = 0; i <= w / 40 - 1; i++) {
					g.drawImage (im.img [1] [2] [0], camposx + i * 40 - w / 2 + 20, camposy);
				}
			}
			if (type == s.eng.NEEDLEDOWN) {
				for (int i = 0; i <= w / 40 - 1; i++) {
					g.drawImage (im.img [1] [2] [0], camposx + i * 40 - w / 2 + 20, camposy, 1, 180);
				}
			}
			if (type == s.eng.LADDER) {
				g.drawImage (im.img [3] [16] [0], camposx, camposy);
			}



			// Only types that set drawon reach this shared path; the others were drawn above.
			if (drawon == 1) {
				if (this.inversion == -1) {
					g.drawImage (im.img [graph] [gpt] [gp], camposx, camposy);
				} else {
					g.drawturnImage (im.img [graph] [gpt] [gp], camposx, camposy);
				}
			}

			if (type == s.eng.HOTSPRINGS) {
				int jf = tm % 48 / 12;
				g.drawImage (im.img [3] [15] [jf], camposx + 2, camposy + 107);
			}


			if (this.type == s.eng.ITEM1) {
				g.sc (240, 240, 240);
				g.drawRect (camposx, camposy, w, h, 1, 0);
			}

			// With s.decision_draw 1 the collision box is outlined, and trap zones of 2000 and up
			// get a second outline in another colour.
			if (s.decision_draw == 1) {
				g.sc (240, 240, 240);
				g.drawRect (camposx, camposy, w, h, 1, 0);
			}

			if (this.traptype >= 2000) {
				if (s.decision_draw == 1) {
					g.sc (240, 120, 220);
					g.drawRect (camposx, camposy, w, h, 1, 0);
				}
			}
			if (explode_break_tm >= 0) {
				g.setClearre ();
			}


		}
	}
}
