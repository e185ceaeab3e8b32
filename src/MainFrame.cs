//外装
public class MainFrame {
	long fps;


	Misc m;
	MainCanvas g;
	Summary s;
	Input input;
	ImageSave im;

	/// <summary>
	/// Timings in m.get_time units for the debug overlay: slot 0 is run, slot 1 is the last draw,
	/// and slot 2 is the whole frame including the wait.
	/// </summary>
	long[] wait_time=new long[9];

	//コンストラクタ
	public MainFrame() {

		// Each subsystem hangs off s and receives m, g, im, input and s, so they reach one another
		// through s. For each object, set is called before init.
		m=new Misc();
		g=new MainCanvas();
		s=new Summary();
		im=new ImageSave();
		input=new Input();

		m.init();
		g.init();
		s.set(m,g,input);
		s.init();
		input.set(m,g,s);
		input.init();
		im.set(m,g,s);
		im.init();

		s.so=new Sound();
		s.so.set(m,g,im,input,s);
		s.so.init();
		s.pl=new Player();
		s.pl.set(m,g,im,input,s);
		s.pl.init();
		s.eg=new EarthGroup();
		s.eg.set(m,g,im,input,s);
		s.eg.init();
		s.eng=new EnemyGroup();
		s.eng.set(m,g,im,input,s);
		s.eng.init();
		s.efg=new EffectGroup();
		s.efg.set(m,g,im,input,s);
		s.efg.init();
		s.bgg=new BackGroundGroup();
		s.bgg.set(m,g,im,input,s);
		s.bgg.init();
		s.meg=new MenuGroup();
		s.meg.set(m,g,im,input,s);
		s.meg.init();
		s.an=new Another();
		s.an.set(m,g,im,input,s);
		s.an.init();
		s.st=new Stage();
		s.st.set(m,g,im,s);
		s.st.init();
		s.save=new Savedata();
		s.save.set(m,g,im,input,s);
		s.save.init();

		s.pl.on=1;
	}
	//--------------------------------------
	//メインループ開始
	public void strun() {

		//ステージ初期化
		s.an.init();

		// Saved settings such as volumes and draw_count_max are copied into s here, before the
		// first frame. The loop then runs until ProcessMessage returns nonzero or key code 1 is
		// down.
		s.save.fileload();
		//起動中の処理
		while(DxLibDLL.DX.ProcessMessage()==0 && DxLibDLL.DX.CheckHitKey(1)==0) {	//キー入力

			long nowtime_check_all=m.get_time();
			long nowtime_check;

			//↓スピードチェック用
			nowtime_check=m.get_time();
			run();//フレーム切り替えごとの処理
			wait_time[0]=m.get_time()-nowtime_check;

			fps=m.FpsTimeFanction();//fpsカウンタ

			int fps_limit_draw=1;
			if(s.debug_on==1 && DxLibDLL.DX.CheckHitKey(3)!=0) {
				fps_limit_draw=5;
			}
			// draw runs once draw_count reaches draw_count_max times fps_limit_draw. Because the
			// reset to 0 is followed by the increment to 1, draw_count_max 2 draws every second
			// pass, and with key code 3 held in debug mode it draws every tenth.
			if(s.draw_count >= s.draw_count_max*fps_limit_draw) {

				s.draw_count=0;

				//スピードチェック用
				nowtime_check=m.get_time();
				draw();
				wait_time[1]=m.get_time()-nowtime_check;

			}
			s.draw_count++;

			//処理待ち
			int time=17;
			if(s.debug_on==1 && DxLibDLL.DX.CheckHitKey(3)!=0) {
				time/=5;
			}
			m.wait(nowtime_check_all,m.get_time(),time);

			wait_time[2]=m.get_time()-nowtime_check_all;

		}
	}
	//--------------------------------------
	public void run() {		//フレーム切り替えごとの処理

		g.run();

		// In debug mode the whole frame stalls here, polling every 10 ms, while key code 2 is
		// held.
		if(s.debug_on==1) {
			//もし一時停止を押していたら抜けない
			while(true) {
				if(DxLibDLL.DX.CheckHitKey(2)==0) {
					break;
				}
				m.wait(10);
			}
		}

		// 10000-hint_wait serves as the hint's age. At age 24 the ++ cancels the final -- unless
		// one of rinput(1,0..11) fires, so the hint holds there until the player presses
		// something. At age 48 it is set to -1 and the final -- leaves it at -2, where this block
		// stops running. Meanwhile hint_active freezes the action world below.
		int hint_active=0;
		if(s.hint_wait >= 0) {
			hint_active=1;

			if(10000-s.hint_wait==24) {
				s.hint_wait++;
				for(int i=0;i<12;i++) {
					if(input.rinput(1,i)!=0) {
						s.hint_wait--;
						break;
					}
				}
			}

			if(10000-s.hint_wait==48) {
				s.hint_wait=-1;
				hint_active=0;
			}
			s.hint_wait--;
		}

		// so.run plays the sound requests queued before it, so a se_play issued by the updates
		// further down is heard on the next frame.
		s.run();
		input.run();
		s.so.run();
		s.st.run();

		if(s.gametype==s.ACTION || s.gametype==s.TITLEPUSH) {

			// A positive stagestartwait freezes the player, terrain and enemies for that many
			// frames while effects and background keep moving.
			if(hint_active==0) {
				if(s.stagestartwait <= 0) {
					s.pl.run();
					s.eg.run();
					s.eng.run();
				}
				else {
					s.stagestartwait--;
				}
				s.efg.run();
				s.bgg.run();
			}

			if(s.debug_on==1) {//デバック
				if(input.rinput(1,10) != 0) {
					s.muteki_flag++;
					if(s.muteki_flag==2) {
						s.muteki_flag=0;
					}
				}
				if(input.rinput(1,9) != 0) {
					s.pl.on=0;
					s.efg.efc(0,0,s.efg.FADE_OUT,48);
					s.waitactSet(1,66);
				}

				if(input.rinput(1,8) != 0) {
					s.decision_draw++;
					if(s.decision_draw==2) {
						s.decision_draw=0;
					}
				}

				//ステージジャンプ
				int num=0;
				// Later checks overwrite num, so with several keys held the highest key code wins.
				// num maps to stages out of order, e.g. 3 loads stage 9 and 5 loads stage 4 at
				// floor 1.
				if(DxLibDLL.DX.CheckHitKey(16)!=0) {
					num=1;
				}
				if(DxLibDLL.DX.CheckHitKey(17)!=0) {
					num=2;
				}
				if(DxLibDLL.DX.CheckHitKey(18)!=0) {
					num=3;
				}
				if(DxLibDLL.DX.CheckHitKey(19)!=0) {
					num=4;
				}
				if(DxLibDLL.DX.CheckHitKey(20)!=0) {
					num=5;
				}
				if(DxLibDLL.DX.CheckHitKey(21)!=0) {
					num=6;
				}
				if(DxLibDLL.DX.CheckHitKey(22)!=0) {
					num=7;
				}
				if(DxLibDLL.DX.CheckHitKey(23)!=0) {
					num=8;
				}
				if(DxLibDLL.DX.CheckHitKey(24)!=0) {
					num=9;
				}
				if(DxLibDLL.DX.CheckHitKey(25)!=0) {
					num=10;
				}

				// A jump needs input.input_wait of 0 or below. It resets the save point to (0,300)
				// with save_flag 0 before stagestart.
				if(num >= 1 && input.input_wait <= 0) {
					s.save_flag=0;
					s.save_x=0;
					s.save_y=300;
					if(num==1) {
						s.stage=1;
						s.floor=0;
					}
					if(num==2) {
						s.stage=2;
						s.floor=0;
					}
					if(num==3) {
						s.stage=9;
						s.floor=0;
					}
					if(num==4) {
						s.stage=3;
						s.floor=0;
					}
					if(num==5) {
						s.stage=4;
						s.floor=1;
					}
					if(num==6) {
						s.stage=8;
						s.floor=0;
					}
					if(num==7) {
						s.stage=5;
						s.floor=0;
					}
					if(num==8) {
						s.stage=6;
						s.floor=0;
					}
					if(num==9) {
						s.stage=11;
						s.floor=0;
					}
					if(num==10) {
						s.stage=10;
						s.floor=0;
					}
					s.st.stagestart();
				}
			}
		}

		if(s.gametype >= 2) {
			s.an.run();
		}
	}
	//--------------------------------------
	public void draw() {		//フレーム切り替えごとの処理

		if(s.gametype==s.ACTION || s.gametype==s.TITLEPUSH) {

			s.eng.draw();
			s.bgg.draw();

			// Layers go from 4 down to 1, so layer 1 ends on top. Within a layer the order is
			// earths with priority_draw -1, then earths with 0, effects, blocks, enemies, and on
			// layer 2 the player. Earths with any other priority_draw value are not drawn here.
			for(int layer=4;layer>=1;layer--) {

				for(int i=0;i<s.eg.earth_max;i++) {
					if(s.eg.ea[i].on != 0 && s.eg.ea[i].layer==layer&&s.eg.ea[i].priority_draw==-1) {//前描画
						s.eg.ea[i].draw();
					}
				}
				for(int i=0;i<s.eg.earth_max;i++) {
					if(s.eg.ea[i].on != 0 && s.eg.ea[i].layer==layer&&s.eg.ea[i].priority_draw==0) {//普通
						s.eg.ea[i].draw();
					}
				}
				for(int i=0;i<s.efg.effect_max;i++) {
					if(s.efg.ef[i].on != 0 && s.efg.ef[i].layer==layer) {
						s.efg.ef[i].draw();
					}
				}
				for(int i=0;i<s.eg.block_max;i++) {
					if(s.eg.bl[i].on != 0 && s.eg.bl[i].layer==layer) {
						s.eg.bl[i].draw();
					}
				}
				for(int i=0;i<s.eng.enemy_max;i++) {
					if(s.eng.en[i].on != 0 && s.eng.en[i].layer==layer) {
						s.eng.en[i].draw();
					}
				}
				if(layer==2) {
					s.pl.draw();
				}
			}
			s.efg.draw2();
		}

		if(s.gametype >= 2) {
			s.an.draw();
		}

		if(s.gametype==s.ACTION || s.gametype==s.STAFFROLE || s.gametype==s.TITLE || s.gametype==s.OPTION) {

			//デバック
			if(s.debug_on==1) {
				g.sc(244);
				g.str2("Player x :"+(int)s.pl.x,20,20);
				g.str2("Player y :"+(int)s.pl.y,20,40);
				g.str2("Cam x    :"+(int)s.cam.x,20,60);
				g.str2("Cam y    :"+(int)s.cam.y,20,80);
				g.str2("Player ax :"+(int)s.pl.ax,180,20);
				g.str2("run  :"+wait_time[0],488,20);
				g.str2("draw :"+wait_time[1],488,40);
				g.str2("max  :"+wait_time[2],488,60);
				
				
				
				g.str2("Player earthflag :"+s.pl.earthflag,20,260);
				g.str2("Player earthnum  :"+s.pl.earth_num,20,280);

				g.str2("無敵判定 :"+s.muteki_flag,20,420);
				g.str2("Sキーで切り替えできます",20,440);
				g.str2("SHIFTキーで判定表示の切り替え",20,360);
				g.str2("Aキーで リセット",20,380);


				int i;
				int enemy_num=0;
				for(i=0;i<s.eng.enemy_max;i++) {
					if(s.eng.en[i].on != 0) {
						enemy_num++;
					}
				}
				int aenemy_num=0;
				for(i=0;i<s.eng.aenemy_max;i++) {
					if(s.eng.ae[i].on != 0) {
						aenemy_num++;
					}
				}
				int effect_num=0;
				for(i=0;i<s.efg.effect_max;i++) {
					if(s.efg.ef[i].on != 0) {
						effect_num++;
					}
				}
				int earth_num=0;
				for(i=0;i<s.eg.earth_max;i++) {
					if(s.eg.ea[i].on != 0) {
						earth_num++;
					}
				}
				int block_num=0;
				for(i=0;i<s.eg.block_max;i++) {
					if(s.eg.bl[i].on != 0) {
						block_num++;
					}
				}
				int s1=0;
				int ypos=100;
				int ysp=20;
				s1=1;
				g.str2("enemy    : "+enemy_num+" / "+s.eng.enemy_max,ysp,ypos+s1*20);
				s1=2;
				g.str2("Aenemy   : "+aenemy_num+" / "+s.eng.aenemy_max,ysp,ypos+s1*20);
				s1=3;
				g.str2("effect   : "+effect_num+" / "+s.efg.effect_max,ysp,ypos+s1*20);
				s1=4;
				g.str2("earth    : "+earth_num+" / "+s.eg.earth_max,ysp,ypos+s1*20);
				s1=5;
				g.str2("block    : "+block_num+" / "+s.eg.block_max,ysp,ypos+s1*20);
			}
			//もし小技ヒントを表示中のキャラなら
			if(s.hint_wait >= -10) {

				g.sc(244);
				int msg_box_ypos=0;
				// The clip band's bottom moves down 10 pixels per frame of age from y 16, and its
				// top follows once the age passes 24; for example, age 30 spans y 76 to 316. Both
				// edges stop at 480.
				int msg_box_ypos2=(10000-s.hint_wait)*10+16;
				if(10000-s.hint_wait >= 25) {
					msg_box_ypos=((10000-(s.hint_wait+24))*10)+16;
				}
				if(msg_box_ypos2 > 480) {
					msg_box_ypos2=480;
				}
				if(msg_box_ypos > 480) {
					msg_box_ypos=480;
				}

				g.setdrawarea(0,msg_box_ypos,s.dw,msg_box_ypos2);

				int xpos=120;
				int sp=0;
				// Hint types 10 to 18 use the next image in im.img[0] and a text origin of
				// (120,50) instead of (100,40).
				if(s.hint_type >= 10 && s.hint_type <= 18) {
					sp=1;
				}
				g.drawImage(im.img[0][21+sp][0],s.dw/2,s.dh/2-xpos);

				int strxpos=100;
				int strypos=40;

				int strxsp=30;
				if(s.hint_type >= 10 && s.hint_type <= 18) {
					strxpos=120;
					strypos=50;
				}
				g.setfont(4);
				for(int i=0;i<7;i++) {
					string str=s.hintstrbox[i];
					g.str(str,strxpos,strypos+strxsp*i);
				}
				g.setfont(0);
			}
			// Restores the full-screen clip so the text drawn afterwards is not cut by the hint
			// band.
			g.setdrawarea(0,0,s.dw,s.dh);

			if(s.debug_on==1) {
				g.sc(232);
				g.str2("FPS "+fps,533,456);
			}

			if(s.pl.outflag >= 1 && s.debug_on==1) {
				g.str2("out !",20,456);
			}
		}

		DxLibDLL.DX.ScreenFlip();//表画面が裏画面の内容に切り替わる
	}
}
