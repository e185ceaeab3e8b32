//ブロック（当たり判定専用団）
//レイヤーその２
public class Block : SuperMove {

	//サイズ
	public int w = 40;
	/// <summary>
	/// Width and height in pixels. The outline drawn when the block is hidden also uses a fixed
	/// 40x40, so changing these does not resize that outline.
	/// </summary>
	public int h = 40;
	//ブロック
	public int rang;
	//ブロックが中に持ってる敵
	public int itemenemy;
	//こいつが出現してから何フレーム経ったかを計測
	public int tm;
	//時間限定ブロック
	public int ontm;
	//どうやら、饅頭ブロックが見えなくなるらしい
	public int hidden;
	//たまに、薄まっていくブロッ君達がいるらしい。
	public int clear_per;
	//金玉さんでっかいバージョン
	public int traptype;
	//ブロブロ叩かれたカウンタなので
	//他のユニット共通で設定すると、重複使用しちゃうからね(^_-)
	//若干ブロブロ揺れる時間やからね
	public int block_hit_tm = 1000;

	//ヒント饅頭
	public int HINT = 1;
	//割れるやつだけど粉々になったよ
	public int SPLINTER = 2;

	//オブジェクトブロック？なるものか
	//これを稼働させるたびに
	//enemyに拡張項目(itemenemy)を追加してブロック互換とあとカウンターも
	public void init(){
		init2();
		
		//すべての値を初期化する
		w = 40;	//サイズ
		h = 40;
		rang = 1;	//ブロック
		// -1 means the block holds nothing; destroy only spawns an enemy when this is 0 or more.
		itemenemy = -1;	//なんにも入ってない印
		tm = 0;
		// Resetting to 1000 puts the counter above run's cap of 100, so it stays idle. Setting it
		// to 0 starts a hit: run counts 1, 2, ..., and the triggers at 2 fire once. Draw lifts the
		// sprite 1px at 1-2, 2px at 3-4 and 1px at 5-6, then counting stops at 101.
		block_hit_tm = 1000;	//Enemyクラスから拡張した。ブロブロ叩かれたカウンタなので
							//他のユニット共通で設定すると、重複使用しちゃうからね(^_-)
		//時間限定ブロック
		hidden = 0;
		//ブロックによっては、薄くしていく
		clear_per = 255;
		ontm--;
		traptype = 0;
	}

	public void create(){

		//最初に壊れる用のブロックの当たり判定を無効化
		if(type == SPLINTER){
			// blockCreate sets type before calling create, so this check sees the final type.
			rang = 0;
		}
	}

	//死ぬ用
	public void destroy(){
		s.so.se_play(41);
		// on is cleared before spawning, so the block slot is already free while its contents
		// appear.
		on = 0;
		//２、ブロック適用したやつへのアイテム調整
		//中から敵を出す
		if(itemenemy >= 0){
			//enemyを呼び出す（こっちはちょっと上から飛び出す感じにしたいね）
			int num = s.eng.enc((int)x,(int)y,itemenemy,0);	//アイテム用なので、向きは何でも良い
			//キノコTの飛び出すやつだけ
			s.eng.en[num].inversion = 1;
			s.eng.en[num].x += 16;
			s.eng.en[num].y -= 16;
			s.eng.en[num].ay = -6;

			//スパイクだり消えたりするアイテムならね
			if(itemenemy == s.eng.BOMB2 || itemenemy == s.eng.BREAKSPRINKLER){	//フレア
				s.eng.en[num].fly = 1;	//重力なし
				s.eng.en[num].free[0] = 1;	//移動スイッチ
				s.eng.en[num].tm = 1;	//ブロック用カウンタ
			}

			//アウトレットみたいなやつからの降ってくるやつでひっくり返すやつだけ
			if(itemenemy == s.eng.THROWE){
				s.eng.en[num].inversion = -1;
			}

			//Kビル特有のトラップ。
			if(traptype == 1){
				// The Kビル trap spreads nine more copies over i = -4..4, which gives ax from -2.0
				// to 2.0 in steps of 0.5. The five with ax <= 0 are flipped.
				for(int i=-4; i<=4; i++){
					//enemyを呼び出す（こっちはちょっと上から飛び出す感じにしたいね）
					num = s.eng.enc((int)x,(int)y,itemenemy,0);	//アイテム用なので、向きは何でも良い
					s.eng.en[num].inversion = 1;
					s.eng.en[num].ax = 0.5f * i;
					//キノコTの飛び出すやつだけ
					s.eng.en[num].y -= 16;
					s.eng.en[num].ay = -8 - m.rand(4);
					if(s.eng.en[num].ax <= 0){
						s.eng.en[num].inversion = -1;
					}
				}
			}
		}
	}

	public void run(){
		if(on != 0){
			//乱雑書くとそのブロックの全てのレンガの当たり判定を消してしまう上に
			//１カウントにつきｓＥが鳴り響いてしまうが、短いので一応大丈夫であると信じたい
			if(type == -1 && block_hit_tm == 2){
				// The counter passes 2 only once per hit, so each sound or action below happens
				// once per hit, not every frame.
				s.so.se_play(31);
			}

			//ブロックのおほうがｅｎｅｍｙｇｒの区よりも呼び出しが先なので
			//ブロックが消えた時に同時に落ちかけのアイテムが消えることがない。
			if(type == 0 && block_hit_tm == 2){
				//ブロックＥＦＦを出現
				s.efg.efc((int)x,(int)y,s.efg.BLOCKBREAK,0);

				destroy();
			}

			//ヒント饅頭
			if(type == HINT && block_hit_tm == 2){
				s.so.se_play(30);

				s.hint_on(type2);
			}

			//もしかしたら、スウィッチブロックかもしれないでしょ
			if(type == s.eg.SWITCH1){
				//初フレーム
				if(tm == 0){
					//一回もスウィッチを踏まなかった時じゃないと消えないフリブロ
					free[0] = 0;
				}
				// free[0] mirrors switch_on and was zeroed on the first frame. The fade below
				// therefore runs toward 0 while the switch is on and back toward 255 while it is
				// off.
				if(s.st.switch_on == 1 && free[0] == 0){
					free[0] = 1;
				}
				if(s.st.switch_on == 0 && free[0] == 1){
					free[0] = 0;
				}
				//嘘がバレない限り大丈夫。
				if(free[0] == 1){
					//現れる時
					clear_per -= 16;
					// A full fade takes 16 frames: 255 - 16*15 = 15, and the next step goes
					// negative and clamps to 0. Going up, 0 + 16*16 = 256 clamps to 255.
					if(clear_per < 0){
						clear_per = 0;
					}
				}
				if(free[0] == 0){
					//見せる時
					clear_per += 16;
					if(clear_per > 255){
						clear_per = 255;
					}
				}
			}

			//たまに、薄まっていくブロッ君達がいるらしい。
			if(type == s.eg.APPEAR){
				//現れる時
				if(clear_per < 255){
					// APPEAR blocks fade in by 16 per frame until they are opaque.
					clear_per += 16;
				}
				if(clear_per > 255){
					clear_per = 255;
				}
			}

			//時間が切れたら消える
			if(ontm >= 0){
				// ontm only counts while it is 0 or more, so a negative value never expires. With
				// ontm = 3, frames bring it to 2, 1, 0, and destroy runs on the third frame.
				ontm--;
			}
			if(ontm == 0){
				destroy();
			}

			//他の判定とか使わないし、時計数えてあげよ
			if(tm <= 1000000){
				tm++;
			}

			//ブロブロのカウンタ
			if(block_hit_tm <= 100){
				block_hit_tm++;
			}
		}
		
	}

	public void draw(){
		//中身が入っている時は描く
		if(on != 0){
			// World to screen: subtracting the camera and adding half the screen puts the camera
			// at the view centre.
			int x2 = (int)(x - s.cam.x + s.dw/2);
			int y2 = (int)(y - s.cam.y + s.dh/2);

			//ブロブロ叩いた時は、少し上に持ち上げて揺らす
			if(block_hit_tm >= 1 && block_hit_tm <= 2){
				y2--;
			}
			if(block_hit_tm >= 3 && block_hit_tm <= 4){
				y2 -= 2;
			}
			if(block_hit_tm >= 5 && block_hit_tm <= 6){
				y2--;
			}

			// These values pick im.img[image][imagey][imagex]; each type branch below overrides
			// them.
			int image = 0;
			int imagey = 0;
			int imagex = 0;

			//種類によって違う
			//画像その１
			if(type == -1){
				image = 1;
				imagey = 3;
			}
			//画像その１
			if(type == 0){
				imagey = 14;	//14番目の飛ぶブロック用地面
			}
			//お饅頭ブロック
			if(type == HINT){
				image = 1;
				imagey = 1;
			}
			//ヒント饅頭
			if(type == SPLINTER){
				image = 1;
				imagey = 2;
			}
			//小饅頭ｾｯﾄ
			if(type == s.eg.APPEAR){
				image = 1;
				imagey = 3;
			}
			//小饅頭、ヒント入り
			if(type == s.eg.NONE){
				image = 1;
				imagey = 3;
			}
			//割れるやつだけどはじめに割れちゃったやつ
			if(type == s.eg.FRAGILE){
				imagey = 14;	//14番目の飛ぶブロック用地面
			}
			//インビジブルブロック
			if(type == s.eg.SWITCH1){
				imagey = 14;	//14番目の飛ぶブロック用地面
			}

			//たまに、薄まっていくブロッ君達がいるらしい。
			if(clear_per <= 254){	//(^_-)
				// Transparency is applied only below 255, and the same test restores it after
				// drawing so the setting does not leak to later draws.
				g.setClear(clear_per);
			}
			//当たり判定
			if(hidden == 0 && type != s.eg.NONE){
				// Hidden blocks and NONE blocks get no sprite, only a red 40x40 outline when
				// decision_draw is 1.
				g.drawImage2(im.img[image][imagey][imagex],x2,y2);
			} else if(s.decision_draw == 1){
				g.sc(240, 120, 120);
				g.drawRect(x2,y2,40,40,0,0);
			}
			//たまに、薄まっていくブロッ君達がいるらしい。
			if(clear_per <= 254){	//(^_-)
				g.setClearre();
			}

			//中身が見えないと差し障る用
			if(type == s.eg.SWITCH1){
				// SWITCH1 is drawn a second time at alpha 90, so it stays faintly visible even
				// when fully faded.
				g.setClear(90);
				g.drawImage2(im.img[image][imagey][imagex],x2,y2);
				g.setClearre();
			}
		}
		
	}
}
