// decision class: calculates collision with stage objects for chara and enemy class
public class Decision : SuperMove
{
    // character class
    public int chara_type;
    public int chara_type2; // character subtype
    // synopsis
    // chara_type: 0=player, 1=enemy
    // chara_type2: character or enemy subtype

    // declare position
    public int inversion = 1;   // moving direction
    public int earth_num = -1;  // # of platform standing on
    public int w = 24; // size of the hit area
    public int h = 48;

    // platform flag
    public int blockearthflag;
    public int earthflag;

    // platform routine
    public void decision()
    {
        // Both flags are cleared on every call, so they describe only this frame's contacts.
        // earthflag can be set by either loop.
        earthflag = 0;
        earth_num = -1; // default: does not stand

        // first loop: common earth
        for (int i = 0; i < s.eg.earth_max; i++)
            if (s.eg.ea[i].on != 0) // loop until found a platform which is on
            {
                // A flat platform is processed in the second pass, so where it overlaps a slope,
                // its landing result is applied after the slope's.
                for (int k = 0; k < 2; k++)
                { // loop twice each
                    // sloped platforms in the first pass, flat ones in the second
                    if ((k == 0 && s.eg.ea[i].uptype != 0) ||
                            (k == 1 && s.eg.ea[i].uptype == 0))
                    {

                        // Positions are truncated to int, so all windows below compare whole
                        // pixels.
                        int px = (int)x;
                        int py = (int)y;
                        int pw = w;
                        int ph = h;
                        int ex = (int)s.eg.ea[i].x;
                        int ey = (int)s.eg.ea[i].y;
                        int ew = s.eg.ea[i].w;
                        int eh = s.eg.ea[i].h;
                        int eut = s.eg.ea[i].uptype;
                        int edt = s.eg.ea[i].downtype;
                        // u trims the landing x range on slopes, and u2 trims every platform by 6
                        // px per side. This keeps a character at an edge from snapping onto the
                        // surface.
                        int u = 0; int u2 = 6;
                        if (eut >= 1 || eut <= -1)
                        {
                            u = 8;
                            // Enemies get a wider trim of 16 px on slopes than the player's 8.
                            if (chara_type == 1 && eut != 0) { u = 16; } // lefttype/right
                        }

                        // condition: hit x coord, is in platform x range
                        if (px >= ex - pw / 2 + u + u2 && px <= ex + ew + pw / 2 - u - u2)
                        {
                            // flat platform: default, righttype, lefttype
                            if (ay >= 0)
                            { // condition: falling
                                // setup he and he2
                                int he = 0;
                                // he is how far the surface at px is raised above ey. For uptype
                                // -1 with px - ex = 30, he = 10, and for -2, he = 20. A larger px
                                // gives a higher surface.
                                if (eut <= -1) { he = px - ex; if (eut == -1) { he /= 3; } if (eut == -2) { he = he * 2 / 3; } }
                                // This mirrors the case above: for positive types he = -(px - ex),
                                // so the surface falls as px grows. With px - ex = 30, type 1
                                // gives he = -10.
                                if (eut >= 1) { he = -(px - ex); if (eut == 1) { he /= 3; } if (eut == 2) { he = he * 2 / 3; } } // righttype
                                // Enemies are matched against a surface 6 px higher than the
                                // player's.
                                if (chara_type == 1) { he += 6; }
                                // SPRINKLER enemies then drop 8 px, ending 2 px below the player's
                                // surface.
                                if (chara_type == 1 && chara_type2 == s.eng.SPRINKLER) { he += -8; }
                                int he2 = 0; // riding
                                // On slopes the catch window reaches 6 px further up, so a
                                // character is not lost while climbing.
                                if (s.eg.ea[i].uptype != 0) { he2 = 6; }
                                // condition: bottom hit, ride surface
                                if (py + ph / 2 >= ey - 8 - he - he2 && py + ph / 2 <= ey + 12 - he)
                                {
                                    // fake platform (trap type 3): reacts to hit
                                    if (s.eg.ea[i].traptype == 3 && chara_type == 0)
                                    {
                                        // break trigger
                                        s.so.se_play(92);    // hit sound
                                        // The trap platform is removed, and the two falling
                                        // effects are created at its centre.
                                        s.eg.ea[i].destroy();
                                        // create falling platform
                                        int cx = (int)s.eg.ea[i].x + s.eg.ea[i].w / 2;
                                        int cy = (int)s.eg.ea[i].y + s.eg.ea[i].h / 2;
                                        // j takes only the values -1 and 1, so exactly two
                                        // LIFTBREAK effects are made, one per direction.
                                        for (int j = -1; j <= 1; j += 2)
                                        {
                                            int k2 = s.efg.efc(cx, cy, s.efg.LIFTBREAK, j); // lift
                                            s.efg.ef[k2].layer = 3;
                                        }
                                    }
                                    else
                                    {
                                        // make platform solid
                                        y = ey - ph / 2 + 1 - 8 - he;
                                        // Vertical speed is cleared so gravity restarts from zero
                                        // while standing.
                                        ay = 0;
                                        earthflag = 1;
                                        // A moving platform carries the character by its lift
                                        // speed in the same frame.
                                        if (s.eg.ea[i].lift_sp != 0) { y += s.eg.ea[i].lift_sp; }
                                        // earth_num keeps the num of the last platform landed on
                                        // this frame, or -1 if none.
                                        earth_num = s.eg.ea[i].num;
                                    }
                                }
                                // collapsible platform: trap type 1, character middle of platform
                                if (px >= ex - pw / 2 + u + 12 && px <= ex + ew + pw / 2 - u - 12 && earthflag == 1 && s.eg.ea[i].traptype == 1)
                                {
                                    // trigger platform fall
                                    s.eg.ea[i].type2 = 1;
                                }
                            }
                            // ceiling of platform
                            if (s.eg.ea[i].type != 1 && s.eg.ea[i].type != 2 && ay < 0)
                            {
                                // The ceiling uses downtype, so a platform's top and bottom can
                                // slope independently.
                                int he = 0;
                                if (edt <= -1) { he = px - ex; if (edt == -1) { he /= 3; } if (edt == -2) { he = he * 2 / 3; } }
                                if (edt >= 1) { he = -(px - ex); if (edt == 1) { he /= 3; } if (edt == 2) { he = he * 2 / 3; } }
                                // jump head hit
                                if (py - ph / 2 >= ey + eh - 24 - he && py - ph / 2 <= ey + eh - he)
                                {
                                    // make head bounce platform
                                    y = ey + eh + ph / 2 + 1 - he;
                                    // Upward speed is reversed into the same downward speed.
                                    ay = -ay;
                                }
                            }
                        }

                        // detect platform hit direction
                        if (s.eg.ea[i].type != 1 && s.eg.ea[i].type != 2)
                        {
                            // left
                            int he = 0;
                            // he raises the top edge of the side-hit band on slopes, and he2 below
                            // does the same for the bottom edge.
                            if (eut <= -1) { he = px - ex; if (eut == -1) { he /= 3; } if (eut == -2) { he = he * 2 / 3; } }
                            if (eut >= 1) { he = -(px - ex); if (eut == 1) { he /= 3; } if (eut == 2) { he = he * 2 / 3; } }
                            // right
                            int he2 = 0;
                            if (edt <= -1) { he2 = px - ex; if (edt == -1) { he2 /= 3; } if (edt == -2) { he2 = he2 * 2 / 3; } }
                            if (edt >= 1) { he2 = -(px - ex); if (edt == 1) { he2 /= 3; } if (edt == 2) { he2 = he2 * 2 / 3; } }
                            // header
                            int h1 = 10; int h2 = 20;

                            // right of platform hit
                            if (py + ph / 2 >= ey - he + h1 && py - ph / 2 <= ey + eh - h2 - he2 && px - pw / 2 >= ex + ew - 16 && px - pw / 2 <= ex + ew)
                            {
                                // This pushes the character 1 px clear of the right edge and stops
                                // horizontal motion.
                                x = ex + ew + pw / 2 + 1;
                                ax = 0;
                                // An enemy hitting the right side is set to face +1, away from the
                                // platform.
                                if (chara_type == 1) { inversion = 1; } // turn direction
                            }
                            // left of platform
                            if (py + ph / 2 >= ey + h1 && py - ph / 2 <= ey + eh - h2 && px + pw / 2 >= ex && px + pw / 2 <= ex + 24)
                            {
                                // The character is placed so its right edge touches ex exactly.
                                x = ex - pw / 2;
                                ax = 0;
                                // An enemy hitting the left side is set to face -1, away from the
                                // platform.
                                if (chara_type == 1) { inversion = -1; } // turn direction
                            }
                        }
                    }
                }
            }

        // second loop: block platform
        blockearthflag = 0;
        // Blocks run after platforms, so a block landing overrides a platform landing in the same
        // frame.
        for (int i = 0; i < s.eg.block_max; i++)
            if (s.eg.bl[i].on != 0 && s.eg.bl[i].rang != 0 && s.eg.bl[i].type != s.eg.NONE)
            { // not null block
                // skip switch block 1 while the switch is on

                if (!(s.st.switch_on == 1 && s.eg.bl[i].type == s.eg.SWITCH1))
                {
                    int px = (int)x;
                    int py = (int)y;
                    int pw = w;
                    int ph = h;
                    int bx = (int)s.eg.bl[i].x;
                    int by = (int)s.eg.bl[i].y;
                    int bw = s.eg.bl[i].w;
                    int bh = s.eg.bl[i].h;
                    // A negative he widens the landing x range by 2 px on each side.
                    int he = -2;
                    int block = 0;

                    // bottom platform
                    if (px >= bx - pw / 2 - he && px <= bx + bw + pw / 2 + he &&
                        ay >= 0 && s.eg.bl[i].hidden != 1 && py >= by - ph / 2 - 8 && py <= by - ph / 2 + 4) // when falling
                    {
                        // The feet must lie within 8 px above to 4 px below the block top. With by
                        // = 100 and ph = 48, py must be in 68..80.
                        block = 1; // solid
                        if (s.eg.bl[i].type == s.eg.FRAGILE)
                        { // fragile block gives way under ramming or the player
                            if (chara_type2 == s.eng.RAMMING) { block = 0; }
                            // Under the player a FRAGILE block never holds and is broken by the
                            // landing. Under other characters it breaks only for RAMMING.
                            if (chara_type == 0) { block = 0; }
                        }
                        if (block == 1)
                        {
                            // stop falling by bottom platform
                            if (s.eg.bl[i].traptype != 10)
                            { // NORMAL
                                // This uses the same 7 px snap as platforms: the feet end 7 px
                                // above the block top.
                                y = by - ph / 2 + 1 - 8;
                                ay = 0;
                                earthflag = 1;
                                blockearthflag = 1; // standing on block
                                if (s.eg.bl[i].hidden == 2)
                                { // if invisible, show up
                                    // Reveal sound 31 is waited on first, then played.
                                    s.so.se_wait(31, 0); s.so.se_play(31);
                                    // Only hidden == 2 blocks reveal on touch. hidden == 1 blocks
                                    // are skipped for landing and side hits.
                                    s.eg.bl[i].hidden = 0;
                                    s.eg.bl[i].clear_per = 0;
                                }
                            }
                            else
                            { // STICK
                                // traptype 10 never supports a character. It launches it upward at
                                // -11 and does not set earthflag.
                                ay = -11; // throw player
                                s.so.se_play(60);
                            }
                        }
                        else
                        { // break platform
                            // The effect is created at the block's corner, not its centre.
                            s.efg.efc((int)s.eg.bl[i].x, (int)s.eg.bl[i].y, s.efg.BLOCKBREAK, 0);
                            s.eg.bl[i].destroy();
                        }
                    }

                    // jump head platform
                    int h2 = 4;
                    // The 4 px inset keeps a character that only grazes the block corner from
                    // bumping its head.
                    if (px >= bx - pw / 2 + h2 && px <= bx + bw + pw / 2 - h2 && ay < 0){
                        // A hidden == 1 block can still stop the player's head, but never an
                        // enemy's.
                        if (chara_type != 1 || s.eg.bl[i].hidden != 1) // enemies pass through hidden blocks
                        {
                            // head hits block: bottom - platform height to bottom platform
                            if (py - ph / 2 >= by + bh - 16 && py - ph / 2 <= by + bh)
                            {
                                if (s.eg.bl[i].type != s.eg.FRAGILE) // not fragile
                                {
                                    // The character is placed 1 px below the block and its upward
                                    // speed becomes downward speed.
                                    y = by + bh + ph / 2 + 1; // bounce head
                                    ay = -ay;

                                    if (s.eg.bl[i].hidden == 2) { // hidden block
                                        s.so.se_wait(31, 0);
                                        s.so.se_play(31);
                                        s.eg.bl[i].clear_per = 0;
                                    }

                                    // head hit reacts only for player and enemy on type 0 block
                                    if(chara_type == 0 || (chara_type == 1 && s.eg.bl[i].type == 0)){
                                        // This resets the block's hit timer and reveals the block,
                                        // even when it was hidden == 1.
                                        s.eg.bl[i].block_hit_tm = 0;
                                        s.eg.bl[i].hidden = 0;
                                        // Setting jumpframe to 100 ends any held jump for the
                                        // player after a head hit.
                                        if(chara_type == 0){ s.pl.jumpframe = 100; }
                                    }
                                }
                                else
                                { // head hit fragile
                                    s.efg.efc((int)s.eg.bl[i].x, (int)s.eg.bl[i].y, s.efg.BLOCKBREAK, 0);
                                    s.eg.bl[i].destroy();
                                }
                            }
                        }
                    }

                    // left/right platform
                    if (s.eg.bl[i].hidden != 1 && py + ph / 2 >= by + 8 && py - ph / 2 <= by + bh - 16)
                    {
                        // platform hit right side
                        if (px >= bx + bw - 16 && px <= bx + bw + pw / 2)
                        {
                            if (s.eg.bl[i].type != s.eg.FRAGILE)
                            {
                                x = bx + bw + pw / 2 + 1;
                                ax = 0;
                                // For blocks an enemy's direction is flipped rather than set,
                                // unlike platforms.
                                if (chara_type == 1) { inversion *= -1; } // turn direction
                                if (s.eg.bl[i].hidden == 2)
                                { // if hidden, show platform
                                    s.so.se_play(31); s.so.se_wait(31, 0);
                                    s.eg.bl[i].hidden = 0;
                                    s.eg.bl[i].clear_per = 0;
                                }
                            }
                            else
                            { // hit fragile platform
                                s.efg.efc((int)s.eg.bl[i].x, (int)s.eg.bl[i].y, s.efg.BLOCKBREAK, 0);
                                s.eg.bl[i].destroy();
                            }
                        }
                        // platform hit left side
                        if (px + pw / 2 >= bx && px + pw / 2 <= bx + 16)
                        {
                            if (s.eg.bl[i].type != s.eg.FRAGILE)
                            {
                                x = bx - pw / 2;
                                ax = 0;
                                if (chara_type == 1) { inversion *= -1; } // turn direction
                                if (s.eg.bl[i].hidden == 2)
                                { // if hidden, show platform
                                    s.so.se_play(31); s.so.se_wait(31, 0);
                                    s.eg.bl[i].hidden = 0;
                                    s.eg.bl[i].clear_per = 0;
                                }
                            }
                            else
                            { // hit fragile platform
                                s.efg.efc((int)s.eg.bl[i].x, (int)s.eg.bl[i].y, s.efg.BLOCKBREAK, 0);
                                s.eg.bl[i].destroy();
                            }
                        }
                    }
                }
            }
    }

    /// <summary>
    /// This reports 1 if the character touches any platform or block, otherwise 0. It only reads
    /// state and changes nothing.
    /// </summary>
    public int flydecision()
    {

        // contact flag: start 0 (no contact)
        int f = 0;

        // first loop: common earth
        for (int i = 0; i < s.eg.earth_max; i++){
            if (s.eg.ea[i].on != 0) // loop until found a platform which is on
            {
                int px = (int)x;
                int py = (int)y;
                int pw = w;
                int ph = h;
                int ex = (int)s.eg.ea[i].x;
                int ey = (int)s.eg.ea[i].y;
                int ew = s.eg.ea[i].w;
                int eh = s.eg.ea[i].h;
                int eut = s.eg.ea[i].uptype;
                int edt = s.eg.ea[i].downtype;
                // The margins are narrower than in decision, which uses u2 = 6, so contact is
                // found a little further out.
                int u = 0; int u2 = 4; // u is slope margin, u2 is sideways margin
                if (eut >= 1 || eut <= -1)
                {
                    u = 8;
                    if (chara_type == 1 && eut != 0) { u = 16; } // lefttype/-type
                }

                // condition: hit x coord, is in platform x range
                if (px >= ex - pw / 2 + u + u2 && px <= ex + ew + pw / 2 - u - u2){
                    // flat platform: default, righttype, lefttype
                    if (ay >= 0) // when falling
                    {
                        int he = 0;
                        if (eut <= -1) { he = px - ex; if (eut == -1) { he /= 3; } if (eut == -2) { he = he * 2 / 3; } }
                        if (eut >= 1) { he = -(px - ex); if (eut == 1) { he /= 3; } if (eut == 2) { he = he * 2 / 3; } }
                        // This has no extra slope catch and no SPRINKLER offset, and the window is
                        // ±8 px around the surface.
                        if (chara_type == 1) { he += 6; }
                        // condition: bottom hit, ride platform
                        if (py + ph / 2 >= ey - 8 - he && py + ph / 2 <= ey + 8 - he){
                            f = 1; // contact
                        }
                    }

                    // ceiling of platform
                    if (s.eg.ea[i].type != 1 && s.eg.ea[i].type != 2 && ay < 0) // not null and not broken, when jump
                    {
                        int he = 0;
                        if (edt <= -1) { he = px - ex; if (edt == -1) { he /= 3; } if (edt == -2) { he = he * 2 / 3; } }
                        if (edt >= 1) { he = -(px - ex); if (edt == 1) { he /= 3; } if (edt == 2) { he = he * 2 / 3; } }
                        // head hit
                        if (py - ph / 2 >= ey + eh - 24 - he && py - ph / 2 <= ey + eh - he)
                        {
                            f = 1; // contact
                        }
                    }
                }


                // detect platform hit direction
                // dont check broken platform
                if (s.eg.ea[i].type != 1 && s.eg.ea[i].type != 2){
                    // left
                    int he = 0;
                    if (eut <= -1) { he = px - ex; if (eut == -1) { he /= 3; } if (eut == -2) { he = he * 2 / 3; } }
                    if (eut >= 1) { he = -(px - ex); if (eut == 1) { he /= 3; } if (eut == 2) { he = he * 2 / 3; } }
                    // right
                    int he2 = 0;
                    if (edt <= -1) { he2 = px - ex; if (edt == -1) { he2 /= 3; } if (edt == -2) { he2 = he2 * 2 / 3; } }
                    if (edt >= 1) { he2 = -(px - ex); if (edt == 1) { he2 /= 3; } if (edt == 2) { he2 = he2 * 2 / 3; } }
                    // header, footer
                    int h1 = 10; int h2 = 20;

                    // right of platform hit
                    if (py + ph / 2 >= ey - he + h1 && py - ph / 2 <= ey + eh - h2 - he2 && px - pw / 2 >= ex + ew - 16 && px - pw / 2 <= ex + ew){
                        f = 1; // contact
                    }
                    // left of platform hit
                    if (py + ph / 2 >= ey + h1 && py - ph / 2 <= ey + eh - h2 && px + pw / 2 >= ex && px + pw / 2 <= ex + 24){
                        f = 1; // contact
                    }
                }
            }
        }

        // second loop: block platform
        for (int i = 0; i < s.eg.block_max; i++)
            if (s.eg.bl[i].on != 0){
                // Every block with on != 0 counts, whatever its type, hidden state or switch
                // state.
                int px = (int)x;
                int py = (int)y;
                int pw = w;
                int ph = h;
                int bx = (int)s.eg.bl[i].x;
                int by = (int)s.eg.bl[i].y;
                int bw = s.eg.bl[i].w;
                int bh = s.eg.bl[i].h;

                // contact platform
                if (px + pw / 2 >= bx && px - pw / 2 <= bx + bw && py + ph / 2 >= by && py - ph / 2 <= by + bh){
                    // This is a plain box overlap, inclusive on all edges, so touching edges count
                    // as contact.
                    f = 1; // contact
                }
            }
        // returns contact flag
        return f;
    }
}
