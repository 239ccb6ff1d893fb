/*
 * Keeps three ARB assembly fragment programs as source text and hands each one out through a
 * read-only static property. Every program samples texture unit 0 around fragment.texcoord[0],
 * stepping between taps by program.local[1]. The contrast and sharpness programs also scale their
 * effect by program.local[0]. Nothing here compiles or binds the programs, so a caller has to load
 * the text as an ARB fragment program and set those local parameters before drawing.
 */
namespace DRAREREX.System.Video.OpenGL.Model
{
    /// <summary>
    /// Has no instance state: the three fields are set by their initializers and are only read
    /// through the properties.
    /// </summary>
    internal static class VideoFilterProgram
    {
        #region Public

        /// <summary>
        /// Program text for a contrast filter. It sums 21 taps of a 5x5 window around the pixel
        /// with these weights: -1 at the corners, -3 at the (±1,±2) and (±2,±1) taps, -4 at (0,±2)
        /// and (±2,0), 6 at the four direct neighbours and 20 at the centre. The (±1,±1) diagonals
        /// are skipped. The weights add up to zero, so a flat area yields a filter response of 0.
        /// </summary>
        public static string Contrast
        {
            get
            {
                return _contrast;
            }
        }

        /// <summary>
        /// Program text for an adaptive sharpen. It sums the 3x3 block around the pixel and keeps
        /// the centre tap apart as centr. From row and column strips plus corner taps in a 7x7
        /// window, it then builds nine 16-tap sums, lp11 to lp33. Per channel, the spread between
        /// the largest and smallest of the nine sums, times 0.0625, gives the spread of their
        /// means, which picks the gain.
        /// </summary>
        public static string Sharpness
        {
            get
            {
                return _sharpness;
            }
        }

        /// <summary>
        /// Program text for a vertical five-tap filter. It samples the pixel and the taps one and
        /// two steps above and below it. Only the y part of local[1] is used, because dy keeps just
        /// y. From -2 to +2 the taps are weighted -1, 4, 2, 4, -1.
        /// </summary>
        public static string Deinterlace
        {
            get
            {
                return _deinterlace;
            }
        }

        #endregion Public

        #region Private

        /// <summary>
        /// After the sum, coef is local[0] times 0.25, and LRP_SAT gives coef*response +
        /// (1-coef)*centre, clamped to 0..1. Alpha is copied from the centre sample. A local[0] of
        /// 0 leaves the image unchanged, and 4 gives the pure response. Example: local[0] = 2 on a
        /// flat 0.6 area gives 0.5*0 + 0.5*0.6 = 0.3.
        /// </summary>
        private static string _contrast = @"!!ARBfp1.0TEMP coordTmp,t,res,delta;MOV delta, program.local[1];MAD coordTmp, delta, {-2, -2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MUL res, t, -1;MAD coordTmp, delta, {2, -2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, -1, res;MAD coordTmp, delta, {-2, 2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, -1, res;MAD coordTmp, delta, {2, 2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, -1, res;MAD coordTmp, delta, {-1, -2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, -3, res;MAD coordTmp, delta, {1, -2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, -3, res;MAD coordTmp, delta, {-2, -1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, -3, res;MAD coordTmp, delta, {2, -1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, -3, res;MAD coordTmp, delta, {-2, 1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, -3, res;MAD coordTmp, delta, {2, 1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, -3, res;MAD coordTmp, delta, {-1, 2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, -3, res;MAD coordTmp, delta, {1, 2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, -3, res;MAD coordTmp, delta, {0, -2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, -4, res;MAD coordTmp, delta, {0, 2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, -4, res;MAD coordTmp, delta, {-2, 0, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, -4, res;MAD coordTmp, delta, {2, 0, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, -4, res;MAD coordTmp, delta, {0, -1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, 6, res;MAD coordTmp, delta, {0, 1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, 6, res;MAD coordTmp, delta, {-1, 0, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, 6, res;MAD coordTmp, delta, {1, 0, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MAD res, t, 6, res;TEX t, fragment.texcoord[0], texture[0], 2D;MAD res, t, 20, res;TEMP coef;MUL coef, program.local[0], 0.25;LRP_SAT res, coef, res, t;MOV res.w, t.w;MOV result.color, res;END";

        /// <summary>
        /// A chain of CMP steps turns the spread s into the gain amp: 0 below 0.008, 1 from 0.008,
        /// 2 from 0.016, 4 from 0.031 and 8 from 0.063. It then falls back to 4 from 0.251, 2 from
        /// 0.753 and 0 from 0.878. amp is multiplied by local[0]. lp22 plus the 3x3 sum covers the
        /// full 5x5 block, and times 0.04 gives its mean. The output is centre*(1+amp) - amp*mean,
        /// clamped on all four channels. Example: s = 0.02, local[0] = 1, centre 0.52 and mean 0.5
        /// give 0.52*3 - 2*0.5 = 0.56.
        /// </summary>
        private static string _sharpness = @"!!ARBfp1.0TEMP coordTmp,t,delta;TEMP lp11, lp21, lp31;TEMP lp12, lp22, lp32;TEMP lp13, lp23, lp33;TEMP c, c33, centr;TEMP u1, d1, l1, r1;TEMP u2, d2, l2, r2;TEMP mi, ma;MOV delta, program.local[1];TEMP delta2;MOV delta2.x, -delta.x;MOV delta2.y, -delta.y;ADD coordTmp, delta2, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MOV c33, t;MAD coordTmp, delta, {0, -1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD c33, c33, t;MAD coordTmp, delta, {1, -1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD c33, c33, t;MAD coordTmp, delta, {-1, 0, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD c33, c33, t;MAD coordTmp, delta, {0, 0, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD c33, c33, t;MOV centr, t;MAD coordTmp, delta, {1, 0, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD c33, c33, t;MAD coordTmp, delta, {-1, 1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD c33, c33, t;MAD coordTmp, delta, {0, 1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD c33, c33, t;MAD coordTmp, delta, {1, 1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD c33, c33, t;MAD coordTmp, delta, {-1, -2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MOV u1, t;MAD coordTmp, delta, {0, -2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD u1, u1, t;MAD coordTmp, delta, {1, -2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD u1, u1, t;MAD coordTmp, delta, {-1, -3, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MOV u2, t;MAD coordTmp, delta, {0, -3, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD u2, u2, t;MAD coordTmp, delta, {1, -3, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD u2, u2, t;MAD coordTmp, delta, {-1, 2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MOV d1, t;MAD coordTmp, delta, {0, 2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD d1, d1, t;MAD coordTmp, delta, {1, 2, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD d1, d1, t;MAD coordTmp, delta, {-1, 3, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MOV d2, t;MAD coordTmp, delta, {0, 3, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD d2, d2, t;MAD coordTmp, delta, {1, 3, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD d2, d2, t;MAD coordTmp, delta, {-2, -1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MOV l1, t;MAD coordTmp, delta, {-2, 0, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD l1, l1, t;MAD coordTmp, delta, {-2, 1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD l1, l1, t;MAD coordTmp, delta, {-3, -1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MOV l2, t;MAD coordTmp, delta, {-3, 0, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD l2, l2, t;MAD coordTmp, delta, {-3, 1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD l2, l2, t;MAD coordTmp, delta, {2, -1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MOV r1, t;MAD coordTmp, delta, {2, 0, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD r1, r1, t;MAD coordTmp, delta, {2, 1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD r1, r1, t;MAD coordTmp, delta, {3, -1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;MOV r2, t;MAD coordTmp, delta, {3, 0, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD r2, r2, t;MAD coordTmp, delta, {3, 1, 0, 0}, fragment.texcoord[0];TEX t, coordTmp, texture[0], 2D;ADD r2, r2, t;MOV lp11, l1;ADD lp11, lp11, l2;ADD lp11, lp11, u1;ADD lp11, lp11, u2;MOV lp21, l1;ADD lp21, lp21, r1;ADD lp21, lp21, u1;ADD lp21, lp21, u2;MOV lp31, r1;ADD lp31, lp31, r2;ADD lp31, lp31, u1;ADD lp31, lp31, u2;MOV lp12, l1;ADD lp12, lp12, l2;ADD lp12, lp12, u1;ADD lp12, lp12, d1;MOV lp22, l1;ADD lp22, lp22, r1;ADD lp22, lp22, u1;ADD lp22, lp22, d1;MOV lp32, r1;ADD lp32, lp32, r2;ADD lp32, lp32, u1;ADD lp32, lp32, d1;MOV lp13, l1;ADD lp13, lp13, l2;ADD lp13, lp13, d1;ADD lp13, lp13, d2;MOV lp23, l1;ADD lp23, lp23, r1;ADD lp23, lp23, d1;ADD lp23, lp23, d2;MOV lp33, r1;ADD lp33, lp33, r2;ADD lp33, lp33, d1;ADD lp33, lp33, d2;MAD coordTmp, delta, {-3, -3, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp11, lp11, c;MAD coordTmp, delta, {-2, -3, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp11, lp11, c;ADD lp21, lp21, c;MAD coordTmp, delta, {-3, -2, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp11, lp11, c;ADD lp12, lp12, c;MAD coordTmp, delta, {-2, -2, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp11, lp11, c;ADD lp12, lp12, c;ADD lp21, lp21, c;ADD lp22, lp22, c;MAD coordTmp, delta, {3, -3, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp31, lp31, c;MAD coordTmp, delta, {2, -3, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp31, lp31, c;ADD lp21, lp21, c;MAD coordTmp, delta, {3, -2, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp31, lp31, c;ADD lp32, lp32, c;MAD coordTmp, delta, {2, -2, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp31, lp31, c;ADD lp21, lp21, c;ADD lp32, lp32, c;ADD lp22, lp22, c;MAD coordTmp, delta, {-3, 3, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp13, lp13, c;MAD coordTmp, delta, {-2, 3, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp13, lp13, c;ADD lp23, lp23, c;MAD coordTmp, delta, {-3, 2, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp13, lp13, c;ADD lp12, lp12, c;MAD coordTmp, delta, {-2, 2, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp13, lp13, c;ADD lp12, lp12, c;ADD lp23, lp23, c;ADD lp22, lp22, c;MAD coordTmp, delta, {3, 3, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp33, lp33, c;MAD coordTmp, delta, {2, 3, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp33, lp33, c;ADD lp23, lp23, c;MAD coordTmp, delta, {3, 2, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp33, lp33, c;ADD lp32, lp32, c;MAD coordTmp, delta, {2, 2, 0, 0}, fragment.texcoord[0];TEX c, coordTmp, texture[0], 2D;ADD lp33, lp33, c;ADD lp32, lp32, c;ADD lp23, lp23, c;ADD lp22, lp22, c;MIN mi, lp11, lp21;MIN mi, mi, lp31;MIN mi, mi, lp12;MIN mi, mi, lp22;MIN mi, mi, lp32;MIN mi, mi, lp13;MIN mi, mi, lp23;MIN mi, mi, lp33;MAX ma, lp11, lp21;MAX ma, ma, lp31;MAX ma, ma, lp12;MAX ma, ma, lp22;MAX ma, ma, lp32;MAX ma, ma, lp13;MAX ma, ma, lp23;MAX ma, ma, lp33;TEMP su, amp;ADD su, ma, -mi;MUL su, su, 0.0625;TEMP co;ADD co, su, -0.008;CMP amp, co, 0, 1;ADD co, su, -0.016;CMP amp, co, amp, 2;ADD co, su, -0.031;CMP amp, co, amp, 4;ADD co, su, -0.063;CMP amp, co, amp, 8;ADD co, su, -0.251;CMP amp, co, amp, 4;ADD co, su, -0.753;CMP amp, co, amp, 2;ADD co, su, -0.878;CMP amp, co, amp, 0;MUL amp, amp, program.local[0];ADD lp22, lp22, c33;MUL lp22, lp22, 0.04;MUL lp22, lp22, amp;ADD amp, amp, 1;MUL centr, centr, amp;ADD centr, centr, -lp22;MOV_SAT result.color, centr;END";

        /// <summary>
        /// The weights add up to 8, and the final MUL by 0.125 divides that back out. A flat area
        /// therefore keeps its value except for the added 0.015625, which becomes 0.001953125 after
        /// scaling. For example, a flat 0.5 comes out as (8*0.5 + 0.015625)*0.125 = 0.501953125.
        /// MUL_SAT clamps all four channels, alpha included, to 0..1. Unlike the other two fields,
        /// this one ends each instruction with a newline.
        /// </summary>
        private static string _deinterlace = "!!ARBfp1.0\n" +
                                "ATTRIB cy = fragment.texcoord[0];\n" +
                                "TEMP ty, y, y0, y1, y2, y3, y4, dy;\n" +
                                "MUL dy, program.local[1], {0, 1, 0, 0};\n" +
                                "TEX y2, cy, texture[0], 2D;\n" +
                                "MAD ty, dy, -2, cy;\n" +
                                "TEX y4, ty, texture[0], 2D;\n" +
                                "MAD ty, dy, -1, cy;\n" +
                                "TEX y3, ty, texture[0], 2D;\n" +
                                "MAD ty, dy, 1, cy;\n" +
                                "TEX y1, ty, texture[0], 2D;\n" +
                                "MAD ty, dy, 2, cy;\n" +
                                "TEX y0, ty, texture[0], 2D;\n" +
                                "MAD y, y1, 4, -y0;\n" +
                                "MAD y, y3, 4, y;\n" +
                                "MAD y, y2, 2, y;\n" +
                                "ADD y, y, -y4;\n" +
                                "ADD y, y, 0.015625;\n" +
                                "MUL_SAT result.color, y, 0.125;\n" +
                                "END\n";

        #endregion Private
    }
}
