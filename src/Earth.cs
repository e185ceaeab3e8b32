//地面と４角い土管
//レイヤーその２
public class Earth : SuperMove {

	//横幅
	public int w;
	//縦
	public int h;
	//上に障害物があるかどうか
	public int uptype;
	//↑と似ているが、ＷＩＮＤＳＭ用
	public int downtype;
	//この土管は描画順を先にするかどうか判定します
	public int priority_draw;
	//特殊な土管（釣り上げられたり、どっかから降って来たり、ひっくり返ったり、透明土管とか）
	public int traptype;
	//上下のスクロールスピード
	public float lift_sp;
	//やり方によっては時間を計測できる
	public int tm;

	//ハチャメチャ新パート
	public int shadowleft;
	/// <summary>
	/// Set through shadowSet; draw tiles a side shadow on each edge whose value is nonzero.
	/// </summary>
	public int shadowright;

	//レイヤーその２
	public int layer = 2;

	public void init(){
		// layer returns to 2 here; create raises it to 3 for type 1 only after type is assigned.
		init2();

		//すべての値を初期化する
		w = 1;	//横幅
		h = 1;	//縦
		tm = 0;
		traptype = 0;
		layer = 2;	//その２

		lift_sp = 0f;
		priority_draw = 0;
		
		shadowleft = 0;
		shadowright = 0;
	}

	public void create(){

		//土管なら
		if(type == 1){
			layer = 3;	//地面はその３
		}
	}

	//死ぬ用
	public void destroy(){
		// Clearing on frees the slot for reuse by EarthGroup.earthCreate.
		on = 0;
	}

	public void run(){
		if(on != 0){

			//１フレーム目なら
			if(tm == 0){
				//上に影響を与える物なら
				if(uptype != 0){
					//プレイヤーより先に描く
					priority_draw = -1;
				}
				// On the first frame, a slope on top (uptype) makes the piece draw before the
				// player, and type 1 gets shadows on both sides.
				if(type == 1){
					//土管なら影をつける
					shadowSet(1, 1);
				}
			}

			if(tm <= 9999999){
				tm++;
			}

			//釣り上げられるタイプだったら
			if(traptype == 1 || traptype == 1101){
				// The trap arms only while the player stands on this piece (earth_num == num) and
				// is at least 4px inside both edges. For example, with w = 120 the player's x must
				// lie in x+4..x+116.
				int TR_FURISE_RANGE = 4;
				//プレイヤーが上にいたら
				if(s.pl.x >= x + TR_FURISE_RANGE && s.pl.x <= x + w - TR_FURISE_RANGE && traptype == 1
					&& s.pl.earthflag == 1 && s.pl.earth_num == num){
					//トラップスタート
					traptype = 1101;
				}

				//すでに釣り上げられたなら
				if(traptype == 1101){
					//プレイヤーが上にいたら
					if(s.pl.earthflag == 1 && s.pl.earth_num == num){
						// The player is moved by the same ay, so they ride the falling piece. ay
						// grows by gravity up to 12, and the piece is removed once y reaches 1000.
						s.pl.y += ay;
					}
					y += ay;

					ay += s.gravity;
					if(ay >= 12){
						ay = 12;
					}

					if(y >= 1000){
						destroy();
					}
				}
			}

			//天井から降って来るタイプだったら
			if(traptype == 4){
				// type2 becomes 1002 to mark the trap as started, and the type2 <= 1 gate stops it
				// re-arming. The piece then accelerates upward to a cap of -8 and is removed at y
				// <= -1000.
				int TR_FALL_RANGE = 10;
				//プレイヤーが釣り上げられる所にいたら
				if(s.pl.x >= x + TR_FALL_RANGE && s.pl.x <= x + w - TR_FALL_RANGE && type2 <= 1
					&& s.pl.earthflag == 1 && s.pl.earth_num == num){
					//トラップスタート
					type2 = 1002;
				}

				//すでに釣り上げられたなら
				if(type2 == 1002){
					//プレイヤーが上にいたら
					if(s.pl.earthflag == 1 && s.pl.earth_num == num){
						s.pl.y += ay;
					}
					y += ay;

					ay -= s.gravity;
					if(ay <= -8){
						ay = -8;
					}

					if(y <= -1000){
						destroy();
					}
				}
			}

			//ゆらゆら降りて来るタイプだったら
			if(traptype == 6){
				//横２０ｐｘ以内のプレイヤーの足跡を検出
				int TR_FALL_RANGE = -10;
				// The negative range widens the zone 10px past each edge. && binds tighter than
				// ||, so free[2] == 1 passes on its own, whatever the player's x.
				if(s.pl.x >= x + TR_FALL_RANGE && s.pl.x <= x + w - TR_FALL_RANGE || free[2] == 1){
					//プレイヤーが釣り上げられる所にいたら
					if(type2 <= 1){
						//プレイヤーが上にいたら
						if(s.pl.earthflag == 1 && s.pl.earth_num == num || free[2] == 1){
							//トラップスタート
							type2 = 1006;
							free[0] = 0;		//ループカウンタ
							free[1] = (int)y;	//ループカウンタ
							free[2] = 0;		//ループカウンタ
						}
					}
				}

				//すでにスタートしたなら
				if(type2 == 1006){
					// The bob runs from free[0] = 0 to 60, with the sin_r angle argument going 0,
					// 3, ..., 180 measured from the start y saved in free[1]. type2 returns to 0
					// after the 61st step.
					int w2 = 60;	//例によって移動幅２倍
					y = free[1] - m.sin_r(60, free[0] * 180/w2);
					free[0]++;
					if(free[0] > w2){
						//ループ終了
						type2 = 0;
					}

					//プレイヤーが上にいたら
					if(s.pl.earthflag == 1 && s.pl.earth_num == num){
						//したから10フレームはバックさせる
						if(free[0] <= 10){
							// During the first 10 steps, the player is shifted by a smaller sine
							// of amplitude 30.
							s.pl.y += -m.sin_r(30, free[0] * 180/w2);
						}

						//揺れが収まりそうになったら崩れ初めて、落ちることを許容する
						if(free[0] >= 50){
							// If the player is still on after 50 steps, free[2] makes the next
							// frame restart the bob regardless of position; the restart clears
							// free[2] again.
							free[2] = 1;
						}
					}
				}
			}

			//もし、透明土管１なら
			//透明に見えちゃう土管のことです。
			if(traptype == 20 && tm >= 920){
				// Transparent pipe 1 starts sinking 1px per frame after 920 frames and stops once
				// y passes 640.
				if(y <= 640){
					ay = 1;
					y += ay;
				}
			}

			//トゲがズルッと落ちてくる
			if(traptype == 60){
				if(tm <= 1){
					// tm is already 1 on the first running frame, so ax starts at -6.4. It then
					// slows by 0.1 per frame, and the slide stops after roughly 64 frames.
					ax = -6.4f;
				}
				x += ax;
				ax += 0.1f;
				if(ax > 0){
					ax = 0;
				}
			}


			//土管が自動で上下する
			if(lift_sp != 0){
				y += lift_sp;
				//ジェットコースター用テーブルなら例外
				if(type2 != 30){
					if(lift_sp < 0){
						int margin = 20;
						if(y <= -margin){
							// Wrap-around: with dh = 480, a piece moving up that passes y = -20
							// jumps down by 520, for example from -21 to 499. Pieces with type2 30
							// move without wrapping.
							y += s.dh + margin * 2;
						}
					} else if(lift_sp > 0){
						int margin = 20;
						if(y >= s.dh + margin){
							y -= s.dh + margin * 2;
						}
					}
				}
			}
		}
	}

	public void shadowSet(int left, int right){
		shadowleft = left;
		shadowright = right;
	}

	public void draw(){
		//中身が入っている時は描く
		if(on != 0){
			// The position is truncated to int before the camera offset is applied.
			int x2 = (int)((int)x - s.cam.x + s.dw/2);
			int y2 = (int)((int)y - s.cam.y + s.dh/2);
			int w2 = w;
			int h2 = h;

			//土管の影が地形の描画で紛れてしまうのへの対策
			//影の描画で使うよ～

			int[] ec = new int[3];
			// Fill colour for the slope triangles; by default only green is set (0, 210, 0).
			ec[1] = 210;	//影じゃなければ通常は兎も角として
			//土管（影あり）
			if(type == 1){
				ec[0] = 60;
				ec[1] = 240;	//影ありの
				ec[2] = 60;
			}
			//土管（影なし）
			if(type == 2){
				ec[0] = 240;
				ec[1] = 240;	//影なしの
				ec[2] = 60;
			}

			int image = 6;
			int stageimgtype = this.s.stageimgtype;
			// Only type 0 and 1 pieces within 20px of a 640-wide view are drawn here; type 2 is
			// drawn at the end.
			if(x2 + w2 >= -20 && x2 <= 640 + 20 && type <= 1){
				//上にトラップが反映されてるやつらのための上下描画
				if(uptype >= 1){

					// Slope height: uptype 2 takes 2/3 of w and uptype 1 takes 1/3, so w = 120
					// gives 80 or 40. The body then starts that much lower and is that much
					// shorter.
					int ww = w;
					if(uptype == 2){
						ww = ww * 2/3;
					}
					if(uptype == 1){
						ww = ww/3;
					}
					y2 += ww;
					h2 -= ww;
					// Image 23 or 22. It is drawn mirrored, from source x 240-w2, so the
					// right-hand w2 pixels of the 240-wide strip are used.
					int IMG_EARTH_INV = 24 - uptype;
					g.turn();
					g.drawrectImage(im.img[image][stageimgtype][IMG_EARTH_INV],x2-(240-w2),y2-ww,240-w2,0,240,ww);
					g.turnre();
				}
				//下にトラップが反映されてるやつらのための上下描画
				if(uptype <= -1){

					int ww = w;
					if(uptype == -2){
						ww = ww * 2/3;
					}
					if(uptype == -1){
						ww = ww/3;
					}
					// Same images 23 or 22 as the up slope, but not mirrored.
					int IMG_EARTH = 24 + uptype;
					g.drawrectImage(im.img[image][stageimgtype][IMG_EARTH],x2-(240-w2),y2-ww,0,0,240,ww);
				}

				//ウィンドスターだったら
				if(this.s.stage == 2 || this.s.stage == 3){
					//下にトラップが反映されてるやつらのための上下描画
					if(downtype <= -1){

						int ww = w;
						if(downtype == -2){
							ww = ww * 2/3;
						}
						if(downtype == -1){
							ww = ww/3;
						}
						h2 -= ww;
						g.sc(ec[0], ec[1], ec[2]);
						//上の黒三角形
						g.drawTriangle(x2,y2+h2+ww,x2+w,y2+h2,x2,y2+h2,1);
						g.sc(0, 60, 0);
						g.drawTriangle(x2,y2+h2+ww,x2+w,y2+h2,x2,y2+h2,0);
						//上の赤三角形
						int IMG_EARTH = 24 + 5 + (3 + downtype);	//24は基準
						g.turn();
						g.drawrectImage(im.img[image][stageimgtype][IMG_EARTH],x2,y2+h-ww,0,0,w,ww);
						g.turnre();
					}
					//上にトラップが反映されてるやつらのための上下描画
					if(downtype >= 1){

						int ww = w;
						if(downtype == 2){
							ww = ww * 2/3;
						}
						if(downtype == 1){
							ww = ww/3;
						}
						g.sc(ec[0], ec[1], ec[2]);
						//上の黒三角形
						g.drawTriangle(x2,y2+h2,x2+w,y2+h2,x2+w,y2+h2+ww,1);
						g.sc(0, 60, 0);
						g.drawTriangle(x2,y2+h2,x2+w,y2+h2,x2+w,y2+h2+ww,0);
						//上の赤三角形
						int IMG_EARTH = 24 + 5 + (3 - downtype);	//24は基準
						g.drawrectImage(im.img[image][stageimgtype][IMG_EARTH],x2,y2+h,0,0,w,ww);
					}
				}

				int SURFACE_AMARI = 6;
				//薄い上っ面の黒
				if(type == 1){
					// Type 1 is dimmed to 228; setBrightre after the tiling loop undoes it.
					g.setBright(228);
				}

				//それぞれの幅に対し４ｐｘだけ高さを知れた描画をする。
				for(int x3=0; x3<w2; x3+=240){
					for(int y3=0; y3<h2; y3+=240){
						int ww = w2 - x3;
						int hh = h2 - y3;
						if(ww > 240){
							ww = 240;
						}
						if(hh > 240){
							hh = 240;
						}
						//地面にしたばっかだから反映
						int IMG_EARTH = 20;
						g.drawrectImage(im.img[6][stageimgtype][IMG_EARTH],x2+x3,y2+y3,0,0,ww,hh);
					}
				}
				g.setBrightre();

				//左右１ｐｘに黒を乗せておく
				for(int y3=0; y3<h2; y3+=240){
					int hh = h2 - y3;
					if(hh > 240){
						hh = 240;
					}
					//両サイドに影を表示
					if(shadowleft != 0){
						g.drawrectImage(im.img[4][20][0],x2,y2+y3,0,0,w2,hh);
					}
					//もう片方の両サイドに影を表示
					if(shadowright != 0){
						g.turn();
						g.drawrectImage(im.img[4][20][0],x2,y2+y3,0,0,w2,hh);
						g.turnre();
					}
				}

				//上になにもない時、薄い上っ面の土管みたいなのを表示する
				if(uptype == 0){

					//薄い上っ面の黒
					if(type == 1){
						g.setBright(228);
					}

					int v2 = 8;
					for(int x3=0; x3<w2; x3+=240){
						int ww = w2 - x3;
						if(ww > 240){
							ww = 240;
						}
						//地面にしたばっかだから反映(もっと上の方にあるやつ)
						int IMG_EARTH = 24;
						// A 24px-high lip is drawn at y2 - 8 + 6, which is 2px above the top.
						g.drawrectImage(im.img[6][stageimgtype][IMG_EARTH],x2+x3,y2-v2+SURFACE_AMARI,0,0,ww,24);
					}
					//両サイドに影を表示
					if(shadowleft != 0){
						g.drawImage(im.img[6][stageimgtype][28],x2-2,y2-v2+22);
					}
					//もう片方の両サイドに影を表示
					if(shadowright != 0){
						g.turn();
						g.drawImage(im.img[6][stageimgtype][28],x2+w2+4-2,y2-v2+22);
						g.turnre();
					}
					g.setBrightre();
				}

				//12それぞれの幅に対し、上の方を薄い描画をする。
				
				int IMG_EARTH_Y = -15;
				//４分の１のやつに対しては描く高さを増やさなきゃいけないやつへの対処
				if(uptype == 1 || uptype == -1){
					// The larger offset for steeper slopes enlarges the drawn height ww + 16 -
					// IMG_EARTH_Y. For uptype 1 with w = 120, that is 40 + 16 + 14 = 70.
					IMG_EARTH_Y = -14;
				}
				//２分の１のやつに対しては描く高さを増やさなきゃいけないやつへの対処
				if(uptype == 2 || uptype == -2){
					IMG_EARTH_Y = -11;
				}
				//上にトラップが反映されてるやつらのための上下描画
				if(uptype >= 1){

					int ww = w;
					if(uptype == 2){
						ww = ww * 2/3;
					}
					if(uptype == 1){
						ww = ww/3;
					}
					g.turn();
					int IMG_EARTH_INV = 28 - uptype;	//28は三種類共通
					g.drawrectImage(im.img[6][stageimgtype][IMG_EARTH_INV],x2-(240-w2),y2-ww + IMG_EARTH_Y + 6,240-w2,0,240,ww + 16 - IMG_EARTH_Y);
					g.turnre();
				}
				//下にトラップが反映されてるやつらのための上下描画
				if(uptype <= -1){

					int ww = w;
					if(uptype == -2){
						ww = ww * 2/3;
					}
					if(uptype == -1){
						ww = ww/3;
					}
					int IMG_EARTH = 28 + uptype;	//28は三種類共通
					g.drawrectImage(im.img[6][stageimgtype][IMG_EARTH],x2-(240-w2),y2-ww + IMG_EARTH_Y + 6,0,0,240,ww + 16 - IMG_EARTH_Y);
				}

			}

			if(type == 2){
				//４角い土管の描画
				g.drawImage2(im.img[4][0][0],x2,y2);
			}
		}
		
	}
}
