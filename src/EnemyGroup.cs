/// <summary>
/// Keeps two fixed pools of objects, 172 Enemy slots and 64 AEnemy slots, and hands out free slots
/// on request. set stores the shared references, and init must follow it: init fills every slot
/// with a new object that receives those references. After that, run and draw walk both arrays each
/// frame, all Enemy slots before any AEnemy slot. enemyCreate, trapCreate and aenemyCreate each
/// claim the first slot whose on is 0, or the last such slot if back() was called just before. The
/// public int fields hold fixed numeric codes that this class itself never reads.
/// </summary>
public class EnemyGroup
{
	Misc m;
	MainCanvas g;
	ImageSave im;
	Summary s;
	Input input;
	/// <summary>
	/// Length of en; the separate public enemy_max bounds every loop over en, so it must stay at or
	/// below this.
	/// </summary>
	private const int enemy_maxs = 172;
	public int enemy_max = enemy_maxs;
	public Enemy[] en = new Enemy[enemy_maxs];
	private const int aenemy_maxs = 64;
	public int aenemy_max = aenemy_maxs;
	public AEnemy[] ae = new AEnemy[aenemy_maxs];
	
	/// <summary>
	/// Set to 1 by back() and cleared by the next create call, whether or not that call finds a
	/// free slot, so it affects one allocation only.
	/// </summary>
	public int back_flag = 0;
	public int ZIEN = 1;
	public int YOUKAN = 4;
	public int ARAMAKI = 6;
	public int THROWE = 7;
	public int CANNONBULLET = 9;
	public int CANNONBULLET2 = 10;
	public int RAMMING = 11;
	public int FLY = 12;
	public int BACKATK = 24;
	public int FROG = 45;
	public int FISHING = 40;
	public int FISH = 60;
	public int BUBBLE = 61;
	public int URCHIN = 62;
	public int SPRINKLER = 100;
	public int JUMPMUSHROOM = 101;
	public int SUPERJUMPMUSHROOM = 102;
	public int STONE = 110;
	public int ENEMYICE = 500;
	public int SAVEFLAG = 1000;
	public int GOALFLAG = 1001;
	public int FAKEFLAG = 1002;
	public int BOMB1 = 1200;
	public int BOMB2 = 1201;
	public int SNOWBALL = 1400;
	public int SNOWMAN = 1500;
	public int WINDMILL = 2000;
	public int WINDMILL2 = 2001;
	public int NEEDLEUP = 2500;
	public int NEEDLEDOWN = 2501;
	public int ROTATION = 2700;
	public int IGLOO = 2800;
	public int COLDTANK = 2801;
	public int GRASS = 3000;
	public int BREAKSPRINKLER = 3001;
	public int HOTSPRINGS = 3002;
	public int HOTSPRINGS2 = 3003;
	public int BLOCKFAKE = 3005;
	public int BLOCKFAKE2 = 3007;
	public int BLOCKFAKE3 = 3008;
	public int KILLERFLOWER = 3006;
	public int SPLINTERALL = 3010;
	public int BSPLINTERALL = 3011;
	public int IRONBALL = 3012;
	public int ITEM1 = 3100;
	public int WATERFLOW = 3200;
	public int SYAKIN = 3300;
	public int ICEWATER = 4000;
	public int WARPBOX = 5000;
	public int SWITCH1 = 5100;
	public int SWITCH2 = 5101;
	public int SWITCH3 = 5102;
	public int LADDER = 6000;
	public int PLAYERSHOT = 12000;
	public int ENEMYSHOT = 12001;
	public int BOSS1 = 13000;
	public int BOSS2 = 13001;
	public int BOSS3 = 13002;
	public int LASTBOSS = 13003;
	public int MELLON = 15000;
	
	public void set(Misc m,MainCanvas g,ImageSave im,Input input,Summary s) {
		this.m = m;
		this.g = g;
		this.im = im;
		this.s = s;
		this.input = input;
	}
	
	/// <summary>
	/// set must have run first, since each new object receives the stored references; until init
	/// runs, both arrays hold nulls and run or draw would throw.
	/// </summary>
	public void init() {
		for (int i = 0; i < enemy_max; i++) {
			en[i] = new Enemy();
			en[i].set(m,g,im,input,s);
			en[i].init();
		}
		for (int i = 0; i < aenemy_max; i++) {
			ae[i] = new AEnemy();
			ae[i].set(m,g,im,input,s);
			ae[i].init();
		}
	}
	
	public void create() {
	}
	
	public void run() {
		for (int i = 0; i < enemy_max; i++) {
			en[i].run();
		}
		for (int i = 0; i < aenemy_max; i++) {
			ae[i].run();
		}
	}
	
	public void draw() {
		for (int i = 0; i < enemy_max; i++) {
			en[i].draw();
		}
		for (int i = 0; i < aenemy_max; i++) {
			ae[i].draw();
		}
	}
	
	public void back() {
		back_flag = 1;
	}
	
	public int enc(int x,int y,int type,int type2) {
		return enemyCreate(x,y,type,type2);
	}
	
	/// <summary>
	/// Scans for a slot with on == 0, from 0 upward, or from enemy_max - 1 downward when back_flag
	/// is 1: with back_flag 1 the first slot tried is 172 - 0 - 1 = 171. init resets the slot
	/// before x, y, type, type2 and num are written, and create runs last so it sees them. Without
	/// back_flag it returns the loop index, which equals the slot, or enemy_max when no slot is
	/// free.
	/// </summary>
	public  int enemyCreate(int x,int y,int type,int type2) {
		int i = 0;
		int slot = 0;
		for (i = 0; i < enemy_max; i++) {
			slot = i;
			if (back_flag == 1) {
				slot = enemy_max - i - 1;
			}
			if (en[slot].on == 0) {
				en[slot].init();
				en[slot].on = 1;
				en[slot].x = x;
				en[slot].y = y;
				en[slot].type = type;
				en[slot].type2 = type2;
				en[slot].num = slot;
				en[slot].create();
				break;
			}
		}
		if (back_flag != 0) {
			back_flag = 0;
			return slot;
		}
		return i;
	}
	
	
	
	public int tc(int x,int y,int type,int type2) {
		return trapCreate(x,y,type,type2);
	}
	
	/// <summary>
	/// Same slot search and back_flag handling as enemyCreate, but the two type values go into
	/// traptype and traptype2, and num is not written.
	/// </summary>
	public int trapCreate(int x,int y,int type,int type2) {
		int i = 0;
		int slot = 0;
		for (i = 0; i < enemy_max; i++) {
			slot = i;
			if (back_flag == 1) {
				slot = enemy_max - i - 1;
			}
			if (en[slot].on == 0) {
				en[slot].init();
				en[slot].on = 1;
				en[slot].x = x;
				en[slot].y = y;
				en[slot].traptype = type;
				en[slot].traptype2 = type2;
				en[slot].create();
				break;
			}
		}
		if (back_flag != 0) {
			back_flag = 0;
			return slot;
		}
		return i;
	}
	
	
	
	public int aec(int x,int y,int type,int type2) {
		return aenemyCreate(x,y,type,type2);
	}
	
	/// <summary>
	/// Same search as enemyCreate over the 64-entry ae pool; with back_flag 1 the scan starts at
	/// slot 63.
	/// </summary>
	public  int aenemyCreate(int x,int y,int type,int type2) {
		int i = 0;
		int slot = 0;
		for (i = 0; i < aenemy_max; i++) {
			slot = i;
			if (back_flag == 1) {
				slot = aenemy_max - i - 1;
			}
			if (ae[slot].on == 0) {
				ae[slot].init();
				ae[slot].on = 1;
				ae[slot].x = x;
				ae[slot].y = y;
				ae[slot].type = type;
				ae[slot].type2 = type2;
				ae[slot].num = slot;
				ae[slot].create();
				break;
			}
		}
		if (back_flag != 0) {
			back_flag = 0;
			return slot;
		}
		return i;
	}
}
