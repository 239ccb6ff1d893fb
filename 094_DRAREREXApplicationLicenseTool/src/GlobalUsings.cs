// The files name LocalizedException from DRAREREX.Framework.Utility; it is declared in 105 (DRAREREX.Utility).
global using LocalizedException = DRAREREX.Utility.LocalizedException;
