/*
 * Empty abstract base marked Serializable, so that its subclasses share one serializable type.
 */
using System;

[Serializable]
public abstract class SerializableCustomData {
	
}
