/// <summary>
/// Loads sound effects and looping background tracks through DxLib and plays them from per-frame
/// requests. Effects are queued: se_play sets a flag and a hold, and run, called once per frame,
/// plays each flagged effect at its own volume scaled by s.se_vol. Background music lives in four
/// slots: bgm_load2 puts a track into a slot, bgm_play2 or a delayed bgm_wait_play2 starts it
/// looping, and bgm_chvol sets a fade that run steps by one each frame. Volumes are kept as
/// percentages and converted to DxLib's 0 to 255 scale by change_vol_so.
/// </summary>
public class Sound {
	public int bgm_max = sbgm_max, se_max = sse_max;
	private static int sbgm_max = 24;
	private static int sse_max = 100;

	/// <summary>
	/// Two paths per track number, passed together to LoadSoundMem2. Only tracks 1, 2, 7 and 8 get
	/// names, and only when s.bgm_play is 1.
	/// </summary>
	string[][] bgm_name =new  string[sbgm_max][];
	string[] se_name = new string[sse_max];
	/// <summary>
	/// Handle per effect number, -1 when nothing was loaded. se_box_flag marks a pending play, and
	/// se_box_wait is the per-effect hold in frames.
	/// </summary>
	public int[] se_box = new int[sse_max];
	private int[] se_box_flag = new int[sse_max];
	private int[] se_box_wait = new int[sse_max];

	int[] vol=new int[sse_max];
	/// <summary>
	/// bgm_ch_vol is the fade direction (1 up, -1 down, 0 none), and bgm_ch_vol_per is its step out
	/// of bgm_ch_vol_per_max, applied to slot bgm_ch_vol_slot. bgm_wait_play_tm counts down to
	/// playing bgm_wait_play_slot and is -1 when idle.
	/// </summary>
	public int bgm_wait_play_slot, bgm_wait_play_tm, bgm_ch_vol_per_max, bgm_ch_vol_per, bgm_ch_vol, bgm_ch_vol_slot;

	public int[] bgm_box=new int[4];
	public int[] load_num=new int[4];

	Misc m;
	MainCanvas g;
	ImageSave im;
	Summary s;
	Input input;

	public void set(Misc m,MainCanvas g,ImageSave im,Input input,Summary s) {
		this.m=m;
		this.g=g;
		this.im=im;
		this.s=s;
		this.input=input;
	}

	//--------------------------------------

	public void init(){
		for(int i=0;i<bgm_max;i++){
			bgm_name[i]=new string[2];
			bgm_name[i][0]="";
			bgm_name[i][1]="";
		}
		if(s.bgm_play==1){
			int i;
			for(i=0;i<4;i++){
				bgm_box[i]=-1;
			}
			string pass="gamedata/sound/bgm/";

			bgm_name[1][0]=pass+"stage1_1.ogg";
			bgm_name[1][1]=pass+"stage1_2.ogg";
			bgm_name[2][0]=pass+"stage2_1.ogg";
			bgm_name[2][1]=pass+"stage2_2.ogg";
			bgm_name[7][0]=pass+"stage7_1.ogg";
			bgm_name[7][1]=pass+"stage7_2.ogg";
			bgm_name[8][0]=pass+"stage8_1.ogg";
			bgm_name[8][1]=pass+"stage8_2.ogg";
		}
		if(s.se_play==1) {
			string pass = "gamedata/sound/se/";
			int i;
			for(i=0;i<se_max;i++) {
				se_name[i]="";
				se_box[i]=-1;
				se_box_wait[i]=-1;
			}
			for(i=0;i<se_max;i++) {
				vol[i]=100;
				if(i==0) {se_name[i]="jump.wav";vol[i]=50;}
				if(i==1) {se_name[i]="throw.wav";vol[i]=20;}
				if(i==4) {se_name[i]="out.ogg";vol[i]=20;}
				if(i==5) {se_name[i]="goal.ogg";vol[i]=30;}
				if(i==6) {se_name[i]="battle/attack.wav";vol[i]=40;}
				if(i==7) {se_name[i]="battle/charge.wav";vol[i]=50;}
				if(i==9) {se_name[i]="wing.wav";vol[i]=40;}
				if(i==10) {se_name[i]="hitenemy.wav";vol[i]=20;}
				if(i==11) {se_name[i]="hitsplinter.wav";vol[i]=20;}
				if(i==12) {se_name[i]="hitflower.wav";vol[i]=30;}
				if(i==13) {se_name[i]="enemy/earthflower.wav";vol[i]=100;}
				if(i==14) {se_name[i]="enemy/hitwindmill.wav";vol[i]=50;}
				if(i==15) {se_name[i]="enemy/cannonshot.wav";vol[i]=20;}
				if(i==16) {se_name[i]="enemy/lifeup.wav";vol[i]=20;}
				if(i==17) {se_name[i]="enemy/earthquake.wav";vol[i]=20;}
				if(i==18) {se_name[i]="enemy/appear2.wav";vol[i]=50;}
				if(i==19) {se_name[i]="enemy/waterout.wav";vol[i]=50;}
				if(i==20) {se_name[i]="enemy/rumming.wav";vol[i]=50;}
				if(i==21) {se_name[i]="stick.wav";vol[i]=20;}
				if(i==22) {se_name[i]="trampleenemy.wav";vol[i]=20;}
				if(i==23) {se_name[i]="enemy/snowappear.wav";vol[i]=50;}
				if(i==24) {se_name[i]="enemy/syakin.wav";vol[i]=50;}
				if(i==25) {se_name[i]="enemy/fire.wav";vol[i]=50;}
				if(i==30) {se_name[i]="block/hint.wav";vol[i]=50;}
				if(i==31) {se_name[i]="block/hard.wav";vol[i]=50;}
				if(i==41) {se_name[i]="block/break.wav";vol[i]=50;}
				if(i==42) {se_name[i]="saveflag.wav";vol[i]=50;}
				if(i==43) {se_name[i]="bomb.wav";vol[i]=50;}
				if(i==45) {se_name[i]="ice2.wav";vol[i]=20;}
				if(i==46) {se_name[i]="grass.wav";vol[i]=100;}
				if(i==47) {se_name[i]="step.wav";vol[i]=50;}
				if(i==48) {se_name[i]="move.wav";vol[i]=50;}
				if(i==49) {se_name[i]="stageappear.wav";vol[i]=16;}
				if(i==50) {se_name[i]="battle/flare.wav";vol[i]=50;}
				if(i==51) {se_name[i]="battle/charge2.wav";vol[i]=50;}
				if(i==52) {se_name[i]="battle/spark.wav";vol[i]=50;}
				if(i==54) {se_name[i]="lastbattle/playerhit.wav";vol[i]=20;}
				if(i==55) {se_name[i]="lastbattle/shot.wav";vol[i]=10;}
				if(i==56) {se_name[i]="lastbattle/near.wav";vol[i]=50;}
				if(i==57) {se_name[i]="lastbattle/doubleshot.wav";vol[i]=50;}
				if(i==58) {se_name[i]="lastbattle/allshoot.wav";vol[i]=50;}
				if(i==59) {se_name[i]="lastbattle/hit.wav";vol[i]=10;}
				if(i==60) {se_name[i]="obje/mush.wav";vol[i]=50;}
				if(i==61) {se_name[i]="obje/ironball.wav";vol[i]=80;}
				if(i==62) {se_name[i]="obje/ironballearth.wav";vol[i]=50;}
				if(i==63) {se_name[i]="obje/itemget.wav";vol[i]=50;}
				if(i==64) {se_name[i]="obje/switch.wav";vol[i]=50;}
				if(i==65) {se_name[i]="obje/switch2.wav";vol[i]=100;}
				if(i==66) {se_name[i]="obje/icebox.wav";vol[i]=50;}
				if(i==67) {se_name[i]="obje/null.wav";vol[i]=100;}
				if(i==68) {se_name[i]="obje/warpbox.wav";vol[i]=40;}
				if(i==69) {se_name[i]="obje/snowball.wav";vol[i]=40;}
				if(i==80) {se_name[i]="menu/deside.wav";vol[i]=50;}
				if(i==81) {se_name[i]="menu/cancel.wav";vol[i]=50;}
				if(i==82) {se_name[i]="menu/select.wav";vol[i]=50;}
				if(i==84) {se_name[i]="logo.wav";vol[i]=50;}
				if(i==90) {se_name[i]="effect/bossexplode.wav";vol[i]=30;}
				if(i==91) {se_name[i]="effect/explode3.wav";vol[i]=8;}
				if(i==92) {se_name[i]="effect/liftbreak.wav";vol[i]=40;}

				// Effects with an empty name keep handle -1 and are skipped by run and play.
				if(m.strlength(se_name[i]) >= 1) {
					se_box[i]=load_sound(pass+se_name[i]);
					change_vol_so(se_box[i],vol[i]);
				}
			}
		}
		bgm_wait_play_slot=0;
		bgm_wait_play_tm=-1;
		bgm_ch_vol_per=100;
		bgm_ch_vol_per_max=100;
		bgm_ch_vol=0;
		bgm_ch_vol_slot=0;
		for(int k=0;k<4;k++) {
			load_num[k]=-1;
		}
	}
	public void bgm_chvol(int type,int slot,int tm) {
		bgm_ch_vol=type;
		bgm_ch_vol_per_max=tm;
		bgm_ch_vol_per=bgm_ch_vol_per_max;
		bgm_ch_vol_slot=slot;
		// Type 1 fades in from 0, while any other type starts at tm, so type -1 fades out over tm
		// frames, one step per run.
		if(type==1) {
			bgm_ch_vol_per=0;
		}
	}
	public void bgm_load2(int num,int slot) {
		load_num[slot]=num;

		// The slot's previous track is stopped if it is playing, and its handle is freed. For a
		// track number with an empty name, nothing new is loaded.
		if(checkSoundMem(bgm_box[slot])==1) {
			DxLibDLL.DX.StopSoundMem(bgm_box[slot]);
		}
		if(bgm_box[slot] >= 0) {
			DxLibDLL.DX.DeleteSoundMem(bgm_box[slot]);
		}

		if(bgm_name[num][0].Length >= 1 && bgm_name[num][1].Length >= 1) {
			bgm_box[slot]=load_sound2(bgm_name[num][0],bgm_name[num][1]);
			int vol=s.bgm_vol*100/100;
			if(vol < 0) {
				vol=0;
			}
			if(vol > 100) {
				vol=100;
			}
			change_vol_so(bgm_box[slot],vol);
			bgm_ch_vol=0;
			bgm_ch_vol_per=100;
		}
	}
	public void bgm_play2(int slot) {
		bgm_ch_vol_per=100;
		bgm_ch_vol_per_max=100;
		loop(bgm_box[slot]);
	}
	public void bgm_wait_play2(int slot,int wait) {
		bgm_wait_play_slot=slot;
		bgm_wait_play_tm=wait;
	}
	public void bgm_stop() {
		bgm_ch_vol_per=100;
		bgm_ch_vol_per_max=100;
		for(int i=0;i<=3;i++) {
			stop(bgm_box[i]);
		}
		if(bgm_wait_play_tm >= 0) {
			bgm_wait_play_tm=-1;
		}
	}
	public void se_play(int num) {
		if(num >= 0 && num <= 99) {

			// A request plays only once the hold has run out, but every request resets the hold to
			// 10. So an effect asked for every frame plays once, and it can play again after 11
			// run calls without a request.
			if(se_box_wait[num] < 0) {
				se_box_flag[num]=1;//SE再生orキャンセル
			}
			se_wait(num,10);
		}
	}
	public void se_wait(int num,int tm) {
		se_box_wait[num]=tm;
	}
	//--------------------------------------

	public void run() {
		for(int i=0;i<se_max;i++) {
			if(se_box_wait[i] >= 0) {
				se_box_wait[i]--;
			}
			if(se_box[i] != -1 && se_box_flag[i] != 0) {
				se_box_flag[i]=0;
				// For example, a base of 50 with s.se_vol 80 gives 40, which change_vol_so turns
				// into 102 of 255.
				int volume=vol[i]*s.se_vol/100;
				if(volume < 0) {
					volume=0;
				}
				if(volume > 100) {
					volume=100;
				}
				change_vol_so(se_box[i],volume);
				play(se_box[i]);
			}
		}
		if(bgm_wait_play_tm >= 0) {
			// The track plays on the run where the countdown reads 0, so bgm_wait_play2(slot,2)
			// starts it on the third run. bgm_stop cancels a pending start.
			if(bgm_wait_play_tm==0) {
				bgm_play2(bgm_wait_play_slot);
			}
			bgm_wait_play_tm--;

		}
		if(bgm_ch_vol != 0) {
			if(bgm_ch_vol==1) {
				bgm_ch_vol_per++;
			}
			if(bgm_ch_vol==-1) {
				bgm_ch_vol_per--;
			}
			if(bgm_ch_vol_per > bgm_ch_vol_per_max) {
				bgm_ch_vol_per=bgm_ch_vol_per_max;
				bgm_ch_vol=0;
				bgm_stop();
			}
			// Dropping below 0 ends a fade-out: the fade is cleared and every slot is stopped.
			if(bgm_ch_vol_per < 0) {
				bgm_ch_vol_per=0;
				bgm_ch_vol=0;
				bgm_stop();
			}
			// Volume is per/max of s.bgm_vol as a percent; for example, step 30 of 60 with bgm_vol
			// 80 gives 40.
			change_vol_so(bgm_box[bgm_ch_vol_slot],((100*bgm_ch_vol_per*s.bgm_vol)/100/bgm_ch_vol_per_max));
		}
	}
	public void draw() {

	}
	//サウンド読み込み
	public int load_sound(string name) {
		return DxLibDLL.DX.LoadSoundMem(name);
	}
	public int load_sound2(string x,string y) {
		return DxLibDLL.DX.LoadSoundMem2(x,y);
	}
	//サウンド再生
	public void play(int sound) {
		if(sound != -1) {
			DxLibDLL.DX.PlaySoundMem(sound,DxLibDLL.DX.DX_PLAYTYPE_BACK);
		}
	}
	//サウンド再生判定
	public int checkSoundMem(int bgm) {
		return DxLibDLL.DX.CheckSoundMem(bgm);
	}
	//ループ再生
	public void loop(int bgm) {
		if(bgm != -1) {
			// A third argument of 1 restarts the track from its start, while loop2 passes 0 to
			// continue from where it stopped.
			DxLibDLL.DX.PlaySoundMem(bgm,DxLibDLL.DX.DX_PLAYTYPE_LOOP,1);
		}
	}
	public void loop2(int bgm) {
		if(bgm != -1) {
			DxLibDLL.DX.PlaySoundMem(bgm,DxLibDLL.DX.DX_PLAYTYPE_LOOP,0);
		}
	}
	//サウンド停止
	public void stop(int bgm) {
		if(bgm != -1) {
			DxLibDLL.DX.StopSoundMem(bgm);
		}
	}
	//音量
	public void change_vol_so(int sound,int per) {
		// Converts a percent to the 0..255 scale and drops the fraction, so 50 gives 127.
		DxLibDLL.DX.ChangeVolumeSoundMem((int)(255f*per/100f),sound);
	}
}
