/*
 * Tells the direction of a passage from two sensors: an interior event followed within 1500 ms by
 * an exterior event adds one person, and the reverse order removes one. Both input methods share
 * the remembered first side and each side's latest time. A finished pair resets the side to
 * UNDEFINED, and each count change goes out through NbPersonsEvent.
 */
using WComp.EventedBeans;
using System;

namespace WComp.Services {
  [Beans.Bean(Category = "Services")]
  public class MotionDirection : EventedDrawable {
    public delegate void IntValueEventHandler(int val);
    public event IntValueEventHandler NbPersonsEvent;

    private enum Position {
      UNDEFINED = 0,
      INTERIOR = 1,
      EXTERIOR = 2,
    }

    private DateTime extLastRecv;
    private DateTime intLastRecv;
    private Position lastPos;
    private int nbPersons;

    public int NbPersons {
      get { return nbPersons; }
      set { nbPersons = value; FireNbPersonsEvent (nbPersons); }
    }

    public MotionDirection() {
      extLastRecv = DateTime.Now;
      intLastRecv = DateTime.Now;
      nbPersons = 0;
      lastPos = Position.UNDEFINED;
    }

    public void InputInterior() {
      // Set even when the same side repeats, so the 1500 ms window starts again from the latest
      // event.
      intLastRecv = DateTime.Now;
      if (lastPos == Position.EXTERIOR) {
        TimeSpan t = DateTime.Now - extLastRecv;
        // Example: exterior at 0 ms and interior at 1200 ms gives 1200, not over 1500, so the
        // count drops.
        if (MotionCount.GetNbMilliSeconds (t) > 1500) {
          /* second event too late, taken as a new first event */
          lastPos = Position.INTERIOR;
        } else {
          // Goes through the setter, so subscribers get the new count.
          NbPersons--;
          lastPos = Position.UNDEFINED;
        }
      } else if (lastPos == Position.UNDEFINED) {
        lastPos = Position.INTERIOR;
      }
    }

    public void InputExterior() {
      extLastRecv = DateTime.Now;
      if (lastPos == Position.INTERIOR) {
        TimeSpan t = DateTime.Now - intLastRecv;
        if (MotionCount.GetNbMilliSeconds (t) > 1500) {
          /* second event too late, taken as a new first event */
          lastPos = Position.EXTERIOR;
        } else {
          NbPersons++;
          lastPos = Position.UNDEFINED;
        }
      } else if (lastPos == Position.UNDEFINED) {
        lastPos = Position.EXTERIOR;
      }
    }

    /// <summary>
    /// Sends the current count again without changing it.
    /// </summary>
    public void FireEventAgain () {
      FireNbPersonsEvent (nbPersons);
    }

    private void FireNbPersonsEvent(int i) {
      if (NbPersonsEvent != null) {
        NbPersonsEvent (i);
      }
    }
  }
}
