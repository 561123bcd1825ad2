/* Stand-in for the game's native simulation library: the exports that PMod imports, over state
   that the setters below let the example and the tests set as the game would. */
#include <string.h>

#define PLAYERS 4
#define PLACEMENTS 4000
#define PLACEMENT_FIELDS 22

static unsigned char memory[32 << 20];
static float speed[PLAYERS][3];
static float matrix[PLAYERS][9];
static int placement[PLACEMENTS][PLACEMENT_FIELDS];

void *GetSimulationMemory(void) { return memory; }

void GetSpeed(int player, float *x, float *y, float *z) {
  *x = speed[player][0];
  *y = speed[player][1];
  *z = speed[player][2];
}

void GetKatamariMatrix(int player, float *m0, float *m1, float *m2, float *m3, float *m4,
                       float *m5, float *m6, float *m7, float *m8) {
  float *out[9] = {m0, m1, m2, m3, m4, m5, m6, m7, m8};
  for (int i = 0; i < 9; i++) *out[i] = matrix[player][i];
}

int MonoGetPlacementData(int monoControlIndex, int field) {
  return placement[monoControlIndex][field];
}

void SetSpeed(int player, float x, float y, float z) {
  speed[player][0] = x;
  speed[player][1] = y;
  speed[player][2] = z;
}

void SetKatamariMatrix(int player, const float *m) {
  memcpy(matrix[player], m, sizeof matrix[player]);
}

void SetPlacementData(int monoControlIndex, int field, int value) {
  placement[monoControlIndex][field] = value;
}

void WriteMemory(int offset, const unsigned char *bytes, int count) {
  memcpy(memory + offset, bytes, count);
}
