//地面と４角い土管
//レイヤーその２
public class EarthGroup {

	/// <summary>
	/// Each pool has a fixed 128 slots; a slot is live while its on is nonzero and is reused once
	/// cleared.
	/// </summary>
	public int earth_max = earth_maxs;
	public Earth[] ea = new Earth[earth_maxs];

	public int block_max = earth_maxs;
	public Block[] bl = new Block[block_maxs];

	public int APPEAR = 3;
	public int NONE = 4;
	public int FRAGILE = 5;
	public int SWITCH1 = 6;

	private static int earth_maxs = 128;
	private static int block_maxs = 128;

	Misc m;
	MainCanvas g;
	ImageSave im;
	Summary s;
	Input input;

	/// <summary>
	/// set must come before init, because init passes these references into every pooled object.
	/// </summary>
	public void set(Misc m, MainCanvas g, ImageSave im, Input input, Summary s){
		this.m = m;
		this.g = g;
		this.im = im;
		this.s = s;
		this.input = input;
	}

	public void init(){
		for(int i=0; i<earth_max; i++){
			ea[i] = new Earth();
			ea[i].set(m, g, im, input, s);
			ea[i].init();
		}

		for(int i=0; i<block_max; i++){
			bl[i] = new Block();
			bl[i].set(m, g, im, input, s);
			bl[i].init();
		}
	}

	/// <summary>
	/// Every slot runs each frame, all earths before all blocks; each object's run checks on
	/// itself.
	/// </summary>
	public void run(){
		for(int i=0; i<earth_max; i++){
			ea[i].run();
		}
		for(int i=0; i<block_max; i++){
			bl[i].run();
		}
	}

	public void draw(){
	}

	//次から作るのは、逆順にする
	public int back_flag;
	public void back(){
		// Makes the next create fill the pool from the end instead of the front.
		back_flag = 1;
	}


	public int eac(int x, int y, int w, int h, int type){
		return earthCreate(x, y, w, h, type);
	}

	//新しく具現化する用
	public int earthCreate(int x, int y, int w, int h, int type){

		int i = 0;
		int ii = 0;
		for(i=0; i<earth_max; i++){
			ii = i;
			if(back_flag == 1){
				ii = earth_max - i - 1;
			}

			// The first free slot is reset with init before its fields are set. create runs last
			// so it can see type.
			if(ea[ii].on == 0){
				ea[ii].init();
				ea[ii].on = 1;
				ea[ii].x = x;
				ea[ii].y = y;
				ea[ii].w = w;
				ea[ii].h = h;
				ea[ii].type = type;
				// num records the slot index; Earth's traps compare it with the player's
				// earth_num.
				ea[ii].num = ii;
				ea[ii].create();
				break;
			}
		}

		// back_flag covers a single create only; the reversed index ii is returned, because i
		// counts from the front, and a full pool gives earth_max here too.
		if(back_flag != 0){
			back_flag = 0;
			return i < earth_max ? ii : i;
		}

		return i;
	}

	public int blc(int x, int y, int type, int type2){
		return blockCreate(x, y, type, type2);
	}

	//新しく具現化する用
	public int blockCreate(int x, int y, int type, int type2){

		int i = 0; int ii = 0;
		for(i=0; i<block_max; i++){
			ii = i;
			if(back_flag == 1){
				ii = block_max - i - 1;
			}

			if(bl[ii].on == 0){
				bl[ii].init();
				bl[ii].on = 1;
				bl[ii].x = x;
				bl[ii].y = y;
				bl[ii].type = type;
				bl[ii].type2 = type2;
				// Like Earth, the block remembers its own slot index.
				bl[ii].num = ii;
				bl[ii].create();
				break;
			}
		}

		if(back_flag != 0){
			back_flag = 0;
			return i < block_max ? ii : i;
		}

		return i;
	}
}
