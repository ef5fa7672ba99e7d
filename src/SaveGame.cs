/*
 * An empty serializable base for save data, whose subclasses supply the fields.
 */
using System;

[Serializable]
public abstract class SaveGame
{
}
