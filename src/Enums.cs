/// <summary>
/// State and type enums shared by the state machines. The first member of each state enum is the
/// initial state; EPowerType values are array indices (see PowerStateController.GetIndex).
/// </summary>
public enum EPlayerState { PS_RUNNING, PS_JUMP, PS_SLIDE, PS_ALMOSTDIE, PS_LAND, PS_FALL, PS_FAILFRONT, PS_BURN_DEATH, PS_LAVAPOOL, PS_DEAD, PS_FAILLATERAL, PS_WATERPOOL, PS_POWERBOW, PS_FREEZE, PS_HIT }

public enum EPursuerStates { PURSUER_HIDDEN, PURSUER_ENTERING, PURSUER_VISIBLE, PURSUER_EXITING }

public enum ECameraState { CS_INGAME, CS_POWERBOW }

public enum ESkeletonStates { SKE_IDLE, SKE_MOVING, SKE_SWORDUP, SKE_ATTACK, SKE_FALLFORWARD, SKE_DEAD }

public enum ESpiderStates { SPIDER_IDLE, SPIDER_MOVING, SPIDER_DEAD, SPIDER_ATTACK }

public enum ECowStates { COW_IDLE, COW_MOVING, COW_DEAD }

public enum EDragonStates { D_IDLE, D_FLY1, D_DEAD, D_FLY2, D_FLY3, D_INTRO, D_ATTACK, D_MOVE_LEFT, D_MOVE_RIGHT }

public enum EZombieStates { Z_IDLE, Z_DEAD }

public enum EPowerType { P_MAGNET = 0, P_HIGHARROW = 1, P_BOOTS = 2, P_X2SCORE = 3, P_X2COINS = 4, P_POTION = 5, P_HEADSTART = 6, P_MYSTERYCUBE = 7 }
