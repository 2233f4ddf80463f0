/*
 * Declares enums for game states, reaction types and three input source kinds.
 */
using UnityEngine;
public enum GAME_STATES { PLAYER, QUESTION}
public enum TYPE_REACTION { REACTION_1}
public enum InputType  {KeyOrMouseButton,MouseMovement,JoystickAxis}
