/*
 * Wraps one shared Random seeded from the clock; the one-argument overload makes max inclusive, so
 * GetRandomInt(1) returns 0 or 1.
 */
using System;

namespace SilverPuzzle.Utils {
    public class RandomUtil {

        private static int seed = (int)DateTime.Now.Ticks;
        static Random r = new Random(seed);

        public static int GetRandomInt() {
            return r.Next();
        }

        public static int GetRandomInt(int min, int max) {
            return r.Next(min, max);
        }

        public static int GetRandomInt(int max) {
            return r.Next(max + 1);
        }
    }
}
