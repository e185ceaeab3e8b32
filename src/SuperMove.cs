/// <summary>
/// Base of every pooled object (AEnemy, Block, Decision, Earth, Effect, Menu): position, speed, kind,
/// scratch values and the shared references that set hands on.
/// </summary>
public class SuperMove {
	public float x, y, ax, ay;
	public int on, type, type2, num;
	// Draw layer 1..4; 2 unless the object sets its own.
	public int layer = 2;
	public int[] free = new int[8];
	public float[] free2 = new float[4];

	protected Misc m;
	protected MainCanvas g;
	protected ImageSave im;
	protected Input input;
	protected Summary s;

	public void set(Misc m, MainCanvas g, ImageSave im, Input input, Summary s) {
		this.m = m;
		this.g = g;
		this.im = im;
		this.input = input;
		this.s = s;
	}

	// Clears what a reused pool slot keeps from its last life; each init() calls it first.
	public void init2() {
		x = 0;
		y = 0;
		ax = 0;
		ay = 0;
		type = 0;
		type2 = 0;
		layer = 2;
		for (int i = 0; i < free.Length; i++) {
			free[i] = 0;
		}
		for (int i = 0; i < free2.Length; i++) {
			free2[i] = 0;
		}
	}

	// Moves by the speed; Enemy.run and Player.run call it once a frame.
	public void run2() {
		x += ax;
		y += ay;
	}
}
