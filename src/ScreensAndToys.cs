/*
 * Declares two shared enums: the game's screen identifiers, and the toy kinds whose names also
 * serve as keys into the saved toyCollection data.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public enum Screens {MainMenu, Stages, LevelsInputHandler, Options, Fade, Play, PopUp, Result, Objective, Story, Tutorial, Credits};
public enum Toys {Star,Duck,Candy,CandyStick,Bear,Airplane,BaseBall,BasketBall,BombonCherry,BombonLemon,
		BombonBlueberry,BombonMint,Bus,CarRed,CarYellow,DiamondBig,DiamondSmallBlue,DiamondSmallRed,
		FootBall,Horse,Lollipop,Racket,Ring,Rocket,Rugby,Skateboard,TennisBall,Tractor,Ship,Crab,GoldFish,
		JellyBear,Owl,Penguin,Rubix,Spatula,Spinner};
