/*
 * Runs and draws one menu whose inherited type selects the battle command, option, key config,
 * title or pause menu. Each frame, run first handles that type's key 4 and key 5 presses against
 * cursor_select. It then applies the shared up/down movement with wrap-around at unity_input_max,
 * and for the option and key config menus it turns left/right into changes of settings held on s.
 * draw reads the same cursor_select and settings to lay out the rows and the arrow. The battle
 * menu also steps s.an.chara_select through up to three characters, storing each choice in
 * s.an.bchara_act.
 */
using System;

public class Menu : SuperMove
{
	public int imnum1;
	public int imnum2;
	/// <summary>
	/// Remembers the row each battle character confirmed, indexed by chara_select, so stepping back
	/// restores it.
	/// </summary>
	public int[] free = new int[4];
	public float zmag;
	public int layer;
	public int w;
	public int h;
	public String[] unity_draw_st1 = new String[10];
	public String[] unity_draw_st2 = new String[10];
	public int[] unity_draw_flag = new int[10];
	public int re_num;
	public int page;
	public int page_max;
	public int master_num;
	/// <summary>
	/// Highest row for the current type; run sets it every frame before cursor_select is wrapped
	/// into 0..unity_input_max.
	/// </summary>
	public int unity_input_max;
	public int cursor_select; //カーソル用
	
	public void init() {
		
		init2();
		imnum1 = 0;
		imnum2 = 0;
		zmag = 1f;
		layer = 2;
		
	}
	
	
	/// <summary>
	/// Only the battle and option menus get a 140 by 120 size, and only the battle menu's draw
	/// passes w and h on, to windowdraw.
	/// </summary>
	public void create() {
		if (type == s.meg.BATTLEMENU) {
			w = 140;
			h = 120;
		}
		if (type == s.meg.OPTIONMENU) {
			w = 140;
			h = 120;
		}
	}
	
	public void run() {
		
		
		if (on != 0) {
			
			int select_next_on = 0;
			
			// Rows 0 to 3 map to per-character action codes: character 0 gets 0,1,2,3, character 1
			// gets 0,4,5,3 and character 2 gets 0,6,7,3. A negative chara_select turns these keys
			// off.
			if (type == s.meg.BATTLEMENU) {
				
				select_next_on = 1;
				
				unity_input_max = 3;
				if (s.an.chara_select >= 0) {
					if (input.rinput(1,4) != 0) {
						if (s.an.chara_select == 0) {
							s.so.se_play(80);
							s.so.se_wait(80,0);
							if (cursor_select == 0) {
								s.an.bchara_act[0] = 0;
							}
							if (cursor_select == 1) {
								s.an.bchara_act[0] = 1;
							}
							if (cursor_select == 2) {
								s.an.bchara_act[0] = 2;
							}
							if (cursor_select == 3) {
								s.an.bchara_act[0] = 3;
							}
						}
						if (s.an.chara_select == 1) {
							s.so.se_play(80);
							s.so.se_wait(80,0);
							if (cursor_select == 0) {
								s.an.bchara_act[1] = 0;
							}
							if (cursor_select == 1) {
								s.an.bchara_act[1] = 4;
							}
							if (cursor_select == 2) {
								s.an.bchara_act[1] = 5;
							}
							if (cursor_select == 3) {
								s.an.bchara_act[1] = 3;
							}
						}
						if (s.an.chara_select == 2) {
							s.so.se_play(80);
							s.so.se_wait(80,0);
							if (cursor_select == 0) {
								s.an.bchara_act[2] = 0;
							}
							if (cursor_select == 1) {
								s.an.bchara_act[2] = 6;
							}
							if (cursor_select == 2) {
								s.an.bchara_act[2] = 7;
							}
							if (cursor_select == 3) {
								s.an.bchara_act[2] = 3;
							}
						}
						// The row is saved before cursor_select is reset to 0 for the next
						// character.
						if (s.an.chara_select >= 0 && s.an.chara_select <= 2) {
							free[s.an.chara_select] = cursor_select;
						}
						
						cursor_select = 0;
						// The checks below run in sequence, so skips cascade: if character 0
						// confirms while character 1 has hp 0 and character 2 already has action
						// 9, chara_select goes 1, 2, 3 in one press and the battle starts.
						s.an.chara_select++;
						if (s.an.chara_select == 1 && s.an.bchara_hp[1] <= 0) {
							s.an.chara_select += 1;
						}
						if (s.an.chara_select == 2) {
							if (s.an.bchara_hp[2] <= 0 || s.an.bchara_act[2] == 9) {
								s.an.chara_select += 1;
							}
						}
						// Slot 3 is never picked by the player: bturn 1 to 4 gives 11 to 14, and
						// any other value gives 0.
						if (s.an.chara_select == 3) {
							s.an.bchara_act[3] = 0;
							if (s.an.bturn == 4) {
								s.an.bchara_act[3] = 14;
							}
							if (s.an.bturn == 3) {
								s.an.bchara_act[3] = 13;
							}
							if (s.an.bturn == 2) {
								s.an.bchara_act[3] = 12;
							}
							if (s.an.bturn == 1) {
								s.an.bchara_act[3] = 11;
							}
							if (s.an.bturn == 0) {
								s.an.bchara_act[3] = 0;
							}
							s.an.chara_select = -1;
							s.an.battlestart = 1;
						}
					}
					// Stepping back works only from characters 1 and 2. It skips a character 1
					// with hp 0, so 2 goes straight to 0, and restores that character's saved row
					// from free.
					if (input.rinput(1,5) != 0) {
						if (1 <= s.an.chara_select && s.an.chara_select <= 2) {
							s.so.se_play(81);
							s.so.se_wait(81,0);
							s.an.chara_select--;
							if (s.an.chara_select == 1 && s.an.bchara_hp[1] <= 0) {
								s.an.chara_select--;
							}
							cursor_select = free[s.an.chara_select];
						}
					}
				}
			}
			
			
			
			if (type == s.meg.OPTIONMENU) {
				
				select_next_on = 1;
				
				unity_input_max = 7;
				
				// Only rows 6 and 7 act on key 4; rows 0 to 2 change through left and right
				// further down. Row 7 calls filesave before its waitactSet and input.wait pair.
				if (input.rinput(1,4) != 0) {
					if (cursor_select == 6) {
						s.an.clear_up = -1;
						s.waitactSet(7,32);
						input.wait(48);
						s.so.se_play(80);
					}
					if (cursor_select == 7) {
						s.save.filesave();
						s.an.clear_up = -1;
						s.waitactSet(6,32);
						input.wait(48);
						s.so.se_play(80);
					}
				}
				
				// Key 5 only moves the cursor to row 7; acting on that row still takes a key 4
				// press.
				if (input.rinput(1,5) != 0) {
					s.so.se_play(81);
					cursor_select = 7;
				}
				
			}
			
			
			
			if (type == s.meg.KEYCONFIGMENU) {
				
				select_next_on = 1;
				
				unity_input_max = 7;
				
				
				// A key value is captured only when key_all_on_box is 1, key_box1 % 100 is at
				// least 9, and the row is 1 to 4. It becomes slot 0 of that button's entry in
				// input_save_box, and the cursor moves down a row; from row 4 it is set to 6 and
				// then incremented, landing on 7.
				if (input.key_all_on_box == 1) {
					if (input.key_box1 % 100 >= 9) {
						
						int f_cursor_select = cursor_select;
						
						// Rows 1 to 4 write the key into slot 0 of their button.
						if (1 <= f_cursor_select && f_cursor_select <= 4) {
							
							
							int key_value = input.key_box1;
							
							int si = 0;
							if (f_cursor_select == 1) {
								input.input_save_box[0][si] = key_value;
							}
							if (f_cursor_select == 2) {
								input.input_save_box[1][si] = key_value;
							}
							if (f_cursor_select == 3) {
								input.input_save_box[2][si] = key_value;
							}
							if (f_cursor_select == 4) {
								input.input_save_box[3][si] = key_value;
							}
							if (f_cursor_select == 4) {
								cursor_select = 6;
							}
							s.so.se_play(80);
							cursor_select++;
						}
					}
				}
				// Row 6 restores bindings 16, 32, 64 and 128 with pad_num 1 and autodush 1; row 7
				// calls waitactSet(8,32).
				if (input.rinput(1,4) != 0) {
					if (cursor_select == 6) {
						s.so.se_play(80);
						input.input_save_box[0][0] = 16;
						input.input_save_box[1][0] = 32;
						input.input_save_box[2][0] = 64;
						input.input_save_box[3][0] = 128;
						s.pad_num = 1;
						s.autodush = 1;
					}
					if (cursor_select == 7) {
						s.so.se_play(80);
						s.an.clear_up = -1;
						s.waitactSet(8,32);
						input.wait(48);
					}
				}
				
				// Key 5 moves to row 7 only outside rows 1 to 4; on those rows it does nothing
				// here.
				if (input.rinput(1,5) != 0) {
					if (cursor_select < 1 || cursor_select > 4) {
						s.so.se_play(81);
						cursor_select = 7;
					}
				}
			}
			
			
			
			if (type == s.meg.TITLEMENU) {
				
				select_next_on = 1;
				
				unity_input_max = 2;
				if (input.rinput(1,4) != 0) {
					s.so.se_play(80);
					if (cursor_select == 0) {
						s.waitactSet(4,66);
						s.efg.efc(0,0,s.efg.FADE_OUT,48);
						input.wait(72);
						s.so.bgm_chvol(-1,0,64);
					}
					if (cursor_select == 1) {
						s.an.clear_up = -1;
						s.waitactSet(5,32);
						input.wait(48);
					}
					if (cursor_select == 2) {
						m.end();
					}
				}
				if (input.rinput(1,5) != 0) {
					s.so.se_play(81);
					cursor_select = 2;
				}
			}
			
			if (type == s.meg.STARTMENU) {
				
				select_next_on = 1;
				
				unity_input_max = 2;
				// Row 0 only sets gametype to ACTION. Rows 1 and 2 both fade and wait 90, and row
				// 1 also lowers s.life by one and calls filesave.
				if (input.rinput(1,4) != 0) {
					s.so.se_play(80);
					if (cursor_select == 0) {
						s.gametype = s.ACTION;
					}
					if (cursor_select == 1) {
						s.efg.efc(0,0,s.efg.FADE_OUT,48);
						s.waitactSet(1,66);
						input.wait(90);
						s.so.bgm_chvol(-1,0,50);
						s.life--;
						s.save.filesave();
					}
					if (cursor_select == 2) {
						s.efg.efc(0,0,s.efg.FADE_OUT,48);
						s.waitactSet(16,66);
						input.wait(90);
						s.so.bgm_chvol(-1,0,50);
					}
				}
				if (input.rinput(1,5) != 0) {
					s.so.se_play(81);
					cursor_select = 0;
				}
				// Key 7 resumes the way row 0 does, but only once input_wait is 0 or below.
				if (input.rinput(1,7) != 0) {
					if (input.input_wait <= 0) { //start二度押し防止
						s.gametype = s.ACTION;
					}
				}
				
			}
			
			
			
			
			
			
			//上下カーソル
			int select_dir = 0;
			// This runs after the type-specific handlers, so a key 4 press acts on the row the
			// cursor was on before this frame's movement.
			if (select_next_on >= 1) {
				if (input.rinput(1,1) != 0) {
					cursor_select--;
					s.so.se_play(82);
					s.so.se_wait(82,0);
				}
				if (input.rinput(1,3) != 0) {
					cursor_select++;
					s.so.se_play(82);
					s.so.se_wait(82,0);
				}
				
				
				
				
				
				
				// A held up or down key repeats: once rinput(2, key) reaches 10, the cursor steps
				// and that key's key_push_tm count is lowered by 5.
				int on_tehom = 10;
				int on_syukus = 5;
				if (input.rinput(2,1) >= on_tehom) {
					cursor_select--;
					input.key_push_tm[1][0] -=on_syukus;
					s.so.se_play(82);
					s.so.se_wait(82,0);
				}
				if (input.rinput(2,3) >= on_tehom) {
					cursor_select++;
					input.key_push_tm[3][0] -= on_syukus;
					s.so.se_play(82);
					s.so.se_wait(82,0);
				}
				
				
				
				//カーソル制御
				if (cursor_select > unity_input_max) {
					cursor_select = 0;
				}
				// With the check above, this wraps the row: with unity_input_max 3, down from 3
				// gives 4 and then 0, and up from 0 gives -1 and then 3.
				if (cursor_select < 0) {
					cursor_select = unity_input_max;
				}
				
				select_dir = 0;
				
				if (select_next_on == 1)
				{	//左右カーソル
					// tehom -1 checks key index 2 (left), tehom 1 checks key 0 (right);
					// select_dir ends as -1, 0 or 1.
					for (int tehom = -1; tehom <= 1; tehom += 2) {
						int on2_tehom = 5;
						int on2_syukus = 2;
						int push_i = 0;
						if (tehom == -1) {
							push_i = 2;
						}
						// A fresh press, or rinput(3, key) at 5 or more, sets the direction, and a
						// key_push_tm count already at 5 or more is cut by 2. Right is checked
						// second, so with both keys triggering, select_dir ends as 1.
						if (input.rinput(1,push_i) != 0 || input.rinput(3,push_i) >= on2_tehom) {
							if (input.key_push_tm[push_i][0] >= on2_tehom) {
								input.key_push_tm[push_i][0] -= on2_syukus;
							}
							if (push_i == 0) {
								select_dir = 1; //右キーは１
							}
							if (push_i == 2) {
								select_dir = -1; //左キーは-1
							}
						}
						// Both keys are first checked against a hold of 5; the long-hold repeat
						// uses 16 with a step of 4.
						on2_tehom = 16;
						on2_syukus = 4;
						if (input.rinput(2,push_i) >= on2_tehom) {
							input.key_push_tm[push_i][0] -= on2_syukus;
							select_dir = tehom;
						}
					}
				}
				
				
				
				
				
				if (type == s.meg.KEYCONFIGMENU) {
					if (select_dir != 0) {
						if (cursor_select == 0) {
							s.pad_num += select_dir;
							s.so.se_play(82);
							s.so.se_wait(82,0);
						}
						if (cursor_select == 5) {
							s.autodush += select_dir;
							s.so.se_play(82);
							s.so.se_wait(82,0);
						}
						// The loop visits rows 0 to 8, but only rows 0 and 5 have ranges; for the
						// others, mm, minnum and maxnum are all 0, so nothing changes. pad_num
						// wraps within 1..4 (4 + 1 gives 1) and autodush within 0..1.
						for (int row = 0; row <= 8; row++) {
							int mm = 0;
							int minnum = 0;
							int maxnum = 0;
							if (row == 0) {
								mm = s.pad_num;
								minnum = 1;
								maxnum = 4;
							}
							if (row == 5) {
								mm = s.autodush;
								minnum = 0;
								maxnum = 1;
							}
							if (mm < minnum) {
								mm = maxnum;
							}
							if (mm > maxnum) {
								mm = minnum;
							}
							if (row == 0) {
								s.pad_num = mm;
							}
							if (row == 5) {
								s.autodush = mm;
							}
						}
					}
				}
				
				if (type == s.meg.OPTIONMENU) {
					if (select_dir != 0) {
						int cg = 0;
						if (cursor_select == 0) {
							s.bgm_vol += select_dir * 10;
							s.so.se_play(82);
							s.so.se_wait(82,0);
							cg = 1;
						}
						if (cursor_select == 1) {
							s.se_vol += select_dir * 10;
							s.so.se_play(82);
							s.so.se_wait(82,0);
						}
						if (cursor_select == 2) {
							s.draw_count_max += select_dir;
							s.so.se_play(82);
							s.so.se_wait(82,0);
						}
						// Both volumes move by 10 and wrap within 0..100, so 100 + 10 = 110
						// becomes 0 and 0 - 10 becomes 100; draw_count_max wraps within 1..3. A
						// value past either end is sent to the other end, not held at the limit.
						for (int row = 0; row <= 8; row++) {
							int mm = 0;
							int minnum = 0;
							int maxnum = 0;
							if (row == 0) {
								mm = s.bgm_vol;
								minnum = 0;
								maxnum = 100;
							}
							if (row == 1) {
								mm = s.se_vol;
								minnum = 0;
								maxnum = 100;
							}
							if (row == 2) {
								mm = s.draw_count_max;
								minnum = 1;
								maxnum = 3;
							}
							if (mm < minnum) {
								mm = maxnum;
							}
							if (mm > maxnum) {
								mm = minnum;
							}
							if (row == 0) {
								s.bgm_vol = mm;
							}
							if (row == 1) {
								s.se_vol = mm;
							}
							if (row == 2) {
								s.draw_count_max = mm;
							}
						}
						// Only a BGM change is applied at once, through change_vol_so on
						// bgm_box[0], and only when that entry is 0 or more.
						if (cg == 1  &&  s.so.bgm_box[0] >= 0) {
							s.so.change_vol_so(s.so.bgm_box[0],s.bgm_vol);
						}
					}
				}
			}
			
		}
	}
	
	
	/// <summary>
	/// Calls g.sc and g.drawRect on the same rectangle twice, first with 30 and a last argument of
	/// 1, then with 240 and 0; only the battle menu uses it.
	/// </summary>
	public void windowdraw(int x,int y,int w,int h) {
		g.sc(30);
		g.drawRect(x,y,w,h,0,1);
		g.sc(240);
		g.drawRect(x,y,w,h,0,0);
	}
	
	public void draw() {
		
		
		if (on != 0) {
			float n = x;
			float r = y;
			if (type == s.meg.BATTLEMENU) {
				int draw_x = (int)n + 50;
				int draw_y = (int)r + 16;
				windowdraw((int)n,(int)r,w,h);
				// The arrow sits 30 left of the labels on rows 27 apart, matching run's rows 0 to
				// 3, and each label row lines up with the code run stores: for character 1, row 1
				// stores 4.
				if (s.an.chara_select >= 0 && s.an.chara_select <= 2) {
					g.str2("→",draw_x - 30,draw_y + cursor_select * 27);
				}
				if (s.an.chara_select == 0) {
					unity_draw_st1[0] = "たたかう";
					unity_draw_st1[1] = "魔法";
					unity_draw_st1[2] = "かくれる";
					unity_draw_st1[3] = "自爆";
				}
				else if (s.an.chara_select == 1) {
					unity_draw_st1[0] = "たたかう";
					unity_draw_st1[1] = "かばう";
					unity_draw_st1[2] = "守る";
					unity_draw_st1[3] = "自爆";
				}
				else if (s.an.chara_select == 2) {
					unity_draw_st1[0] = "たたかう";
					unity_draw_st1[1] = "ジャンプ";
					unity_draw_st1[2] = "全体回復";
					unity_draw_st1[3] = "自爆";
				}
				else {
					for (int i = 0; i <= 3; i++) {
						unity_draw_st1[i] = "";
					}
				}
				g.sc(255);
				for (int n2 = 0; n2 <= 3; n2++) {
					g.str2(unity_draw_st1[n2],draw_x,draw_y + n2 * 27);
				}
			}
			
			
			
			
			
			
			
			if (type == s.meg.OPTIONMENU) {
				int draw_x = (int)n + 50;
				int draw_y = (int)r + 16;
				// This local master_num hides the field. Labels for rows 0 to 7 are cleared every
				// frame and then refilled, so unfilled rows draw empty strings; rows are 40 apart
				// and values sit 240 to the right.
				int master_num = 7;
				g.setfont(3);
				g.str("→",draw_x - 60,draw_y + cursor_select * 40);
				for (int n2 = 0; n2 <= master_num; n2++) {
					unity_draw_st1[n2] = "";
					unity_draw_st2[n2] = "";
				}
				unity_draw_st1[0] = "BGM";
				unity_draw_st1[1] = "SE";
				unity_draw_st1[2] = "描画回数";
				unity_draw_st1[3] = "未項目";
				unity_draw_st1[4] = "未項目";
				unity_draw_st1[5] = "未項目";
				unity_draw_st1[6] = "キーコンフィグ";
				unity_draw_st1[7] = "タイトルに戻る";
				unity_draw_st2[0] = "" + s.bgm_vol + " ％";
				unity_draw_st2[1] = "" + s.se_vol + " ％";
				// Only draw_count_max varies here; the number before the slash is always 1.
				unity_draw_st2[2] = "" + 1 + " / " + s.draw_count_max;
				
				g.sc(255);
				
				for (int n2 = 0; n2 <= master_num; n2++) {
					int row_h = 40;
					g.str(unity_draw_st1[n2],draw_x,draw_y + n2 * row_h);
					g.str(unity_draw_st2[n2],draw_x + 240,draw_y + n2 * row_h);
				}
				g.setfont(0);
			}
			
			
			
			
			if (type == s.meg.KEYCONFIGMENU) {
				int draw_x = (int)n + 50;
				int draw_y = (int)r + 16;
				int master_num = 7;
				g.setfont(3);
				g.str("→",draw_x - 60,draw_y + cursor_select * 40);
				for (int n2 = 0; n2 <= master_num; n2++) {
					unity_draw_st1[n2] = "";
					unity_draw_st2[n2] = "";
				}
				unity_draw_st1[0] = "入力するパッド番号";
				unity_draw_st1[1] = "決定      (ダッシュ)";
				unity_draw_st1[2] = "キャンセル(ジャンプ)";
				unity_draw_st1[3] = "物持ち";
				unity_draw_st1[4] = "スタート";
				unity_draw_st1[5] = "キーボード AUTODUSH";
				unity_draw_st1[6] = "初期化";
				unity_draw_st1[7] = "戻る";
				unity_draw_st2[0] = "ＰＡＤ " + s.pad_num;
				if (s.autodush == 1) {
					unity_draw_st2[5] = "ＯＮ";
				}
				else {
					unity_draw_st2[5] = "ＯＦＦ";
				}
				// Each binding shows as the last tmp in 0..24 for which it equals m.pow_n(2,tmp),
				// or 0 when none matches; values are drawn 360 right of the labels.
				for (int n2 = 0; n2 <= 3; n2++) {
					int n5 = 0;
					int n4 = input.input_save_box[n2][0];
					for (int tmp = 0; tmp <= 24; tmp++) {
						if (n4 == m.pow_n(2,tmp)) {
							n5 = tmp;
						}
					}
					unity_draw_st2[n2 + 1] = "ボタン " + n5;
				}
				
				g.sc(255);
				
				for (int n2 = 0; n2 <= master_num; n2++) {
					int row_h = 40;
					g.str(unity_draw_st1[n2],draw_x,draw_y + n2 * row_h);
					g.str(unity_draw_st2[n2],draw_x + 360,draw_y + n2 * row_h);
				}
				g.setfont(0);
			}
			
			
			
			if (type == s.meg.TITLEMENU) {
				int draw_x = (int)n + 50;
				int draw_y = (int)r + 16;
				int master_num = 7;
				g.setfont(3);
				g.str("→",draw_x - 60,draw_y + cursor_select * 40);
				for (int n2 = 0; n2 <= master_num; n2++) {
					unity_draw_st1[n2] = "";
				}
				unity_draw_st1[0] = "スタート";
				unity_draw_st1[1] = "オプション";
				unity_draw_st1[2] = "終了";
				g.sc(255);
				for (int n2 = 0; n2 <= master_num; n2++) {
					int row_h = 40;
					g.str(unity_draw_st1[n2],draw_x,draw_y + n2 * row_h);
				}
				g.setfont(0);
			}
			
			if (type == s.meg.STARTMENU) {
				int draw_x = (int)n + 50;
				// The pause menu sits 16 lower than the others, with rows and arrow 56 apart.
				// Before the text, a 640 by 240 rectangle at 320,240 is drawn between setClear(32)
				// and setClearre().
				int draw_y = (int)r + 16 + 16;
				int master_num = 7;
				
				g.sc(96);
				g.setClear(32);
				g.drawRect(320,240,640,240,1,1);
				g.setClearre();
				g.sc(255);
				
				g.setfont(3);
				g.str("→",draw_x - 60,draw_y + cursor_select * 56);
				for (int n2 = 0; n2 <= master_num; n2++) {
					unity_draw_st1[n2] = "";
				}
				unity_draw_st1[0] = "ゲーム再開";
				unity_draw_st1[1] = "あきらめて やりなおす";
				unity_draw_st1[2] = "タイトルに戻る";
				g.sc(255);
				
				for (int n2 = 0; n2 <= master_num; n2++) {
					int row_h = 56;
					g.str(unity_draw_st1[n2],draw_x,draw_y + n2 * row_h);
				}
				g.setfont(0);
				
				
				g.setfont(3);
				g.sc(255);
				// The heading uses a fixed y of 140, not one taken from the menu's y.
				g.str("一時停止中…",draw_x,140);
				g.setfont(0);
				
			}
			
		}
		
	}
}
