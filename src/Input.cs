using DxLibDLL;

/// <summary>
/// Keyboard and pad input, read once a frame. Logical keys: 0 right, 1 up, 2 left, 3 down,
/// 4 confirm/dash, 5 cancel/jump, 6 hold/throw, 7 start, 8..10 the debug keys, 11 and 12 spare.
/// The pad s.pad_num gives the directions and, for 4..7, the buttons bound in input_save_box.
/// </summary>
public class Input {
	static int KEY_MAX = 13;
	// Keyboard: arrows, Z X C Enter, SHIFT A S.
	static int[] keyboard = { DX.KEY_INPUT_RIGHT, DX.KEY_INPUT_UP, DX.KEY_INPUT_LEFT, DX.KEY_INPUT_DOWN, DX.KEY_INPUT_Z,
		DX.KEY_INPUT_X, DX.KEY_INPUT_C, DX.KEY_INPUT_RETURN, DX.KEY_INPUT_LSHIFT, DX.KEY_INPUT_A, DX.KEY_INPUT_S, -1, -1 };
	// Pad direction bits: right 4, up 8, left 2, down 1.
	static int[] pad_dir = { 4, 8, 2, 1 };

	public int[][] input_save_box = new int[4][];
	// [key][0]: 1 on the frame a key goes down, and how many frames it has been held.
	public int[][] key_on_box = new int[KEY_MAX][];
	public int[][] key_push_tm = new int[KEY_MAX][];
	// The pad buttons down this frame, and 1 only on a frame when a new one went down.
	public int key_box1;
	public int key_all_on_box;
	// 0 while the keyboard is in use.
	public int joypad_flag;
	// Frames left during which all input reads as nothing.
	public int input_wait;

	Misc m;
	MainCanvas g;
	Summary s;

	public void set(Misc m, MainCanvas g, Summary s) {
		this.m = m;
		this.g = g;
		this.s = s;
	}

	public void init() {
		for (int i = 0; i < 4; i++) {
			input_save_box[i] = new int[1];
			input_save_box[i][0] = 16 << i;
		}
		for (int i = 0; i < KEY_MAX; i++) {
			key_on_box[i] = new int[1];
			key_push_tm[i] = new int[1];
		}
		key_box1 = 0;
		key_all_on_box = 0;
		joypad_flag = 0;
		input_wait = 0;
	}

	public void run() {
		int pad = DX.GetJoypadInputState(s.pad_num);
		key_all_on_box = (pad & ~key_box1) != 0 ? 1 : 0;
		key_box1 = pad;
		int board = 0;
		for (int i = 0; i < KEY_MAX; i++) {
			int down = 0;
			if (keyboard[i] >= 0 && DX.CheckHitKey(keyboard[i]) != 0) {
				down = 1;
				board = 1;
			}
			int bit = 0;
			if (i <= 3) {
				bit = pad_dir[i];
			}
			if (i >= 4 && i <= 7) {
				bit = input_save_box[i - 4][0];
			}
			if ((pad & bit) != 0) {
				down = 1;
			}
			if (down != 0) {
				key_push_tm[i][0]++;
			} else {
				key_push_tm[i][0] = 0;
			}
			key_on_box[i][0] = key_push_tm[i][0] == 1 ? 1 : 0;
		}
		if (board != 0) {
			joypad_flag = 0;
		} else if (pad != 0) {
			joypad_flag = 1;
		}
		if (input_wait > 0) {
			input_wait--;
		}
	}

	// type 0: held now; 1: went down this frame; 2 and 3: frames held.
	public int rinput(int type, int idx) {
		if (input_wait > 0) {
			return 0;
		}
		if (type == 0) {
			return key_push_tm[idx][0] > 0 ? 1 : 0;
		}
		if (type == 1) {
			return key_on_box[idx][0];
		}
		return key_push_tm[idx][0];
	}

	// Ignores all input for the given number of frames.
	public void wait(int frames) {
		input_wait = frames;
	}
}
