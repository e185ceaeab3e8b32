/*
 * Keeps settings and progress from s and input in a byte buffer and moves that buffer to and from
 * system/savedata.dat. fileload reads the file into the buffer, then copies it into s and input.
 * If the read throws, filesave first fills the buffer from the current values and writes it, so
 * the load that follows reads those same values back. filesave refills the buffer from s and input
 * before every write, and a failed write is reported through m.msbox.
 */
using System;

public class Savedata {
	private int savedata_max=savedata_max1;
	private static int savedata_max1= 255;
	private byte[] savedata_box=new byte[savedata_max1];//byteにすればデータ圧縮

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
		for(int i=0;i<savedata_max;i++) {
			savedata_box[i]=0;
		}
	}
	//--------------------------------------

	//ファイル save
	public void filesave() {
		savedata_set();
		try {
			System.IO.File.WriteAllBytes("system/savedata.dat",savedata_box);
		} catch(Exception e) {
			m.msbox("エラー,ファイルの保存ができません\n "+e);
		}
	}
	//ファイル load
	public void fileload() {
		try {
			savedata_box=System.IO.File.ReadAllBytes("system/savedata.dat");
		} catch(Exception ) {
			filesave();
		}
		savedata_load();
	}
	//データを配列にセット
	private void savedata_set() {
		savedata_box[0]=1;
		savedata_box[1]=(byte)s.bgm_vol;
		savedata_box[2]=(byte)s.se_vol;
		savedata_box[3]=(byte)s.draw_count_max;
		savedata_box[36]=(byte)s.pad_num;
		savedata_box[37]=(byte)s.autodush;

		for(int i=0;i<=3;i++) {
			savedata_box[10+i*4]=(byte)(input.input_save_box[i][0]>>24);
			savedata_box[11+i*4]=(byte)(input.input_save_box[i][0]>>16);
			savedata_box[12+i*4]=(byte)(input.input_save_box[i][0]>>8);
			savedata_box[13+i*4]=(byte)(input.input_save_box[i][0]);
		}
		// life is stored as a 16-bit big-endian value, with negatives shifted up by 65530 and back
		// again. For example, -1 becomes 65529, stored as bytes 255 and 249, and savedata_load
		// turns 65529 back into -1. Values 0 to 2 are stored as they are.
		if(s.life < 0) {
			s.life+=65530;
		}
		savedata_box[40]=(byte)s.clear_stage;
		savedata_box[41]=(byte)(s.life>>8);
		savedata_box[42]=(byte)(s.life);
		if(s.life > 2) {
			s.life-=65530;
		}
	}
	//配列からデータを読み込み
	private void savedata_load() {
		s.bgm_vol=savedata_box[1];
		s.se_vol=savedata_box[2];
		s.draw_count_max=savedata_box[3];
		s.pad_num=savedata_box[36];
		s.autodush=savedata_box[37];
		for(int i=0;i<=3;i++) {
			input.input_save_box[i][0] = (savedata_box[10+i*4] << 24) + (savedata_box[11+i*4] << 16) + (savedata_box[12+i*4] << 8) + (savedata_box[13+i*4]);
		}
		s.clear_stage=savedata_box[40];

		s.life=(savedata_box[41]<<8)+savedata_box[42];
		if(s.life > 2) {
			s.life-=65530;
		}
	}

	//--------------------------------------
	public void run() {
	}
	public void draw() {
	}
}
