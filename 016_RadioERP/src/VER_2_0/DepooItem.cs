/*
 * Pairs a duration with a ProgramSlice in one object; the constructor stores both as given, and
 * both fields stay public, so callers can change them later.
 */
using System;
using System.Windows.Forms;

namespace Radio_ERP.VER_2_0 {

    public class DepooItem {
        /**********************************************************************/
        /**********************************************************************/
        /**********          CLASS VARIABLES                        ***********/
        /**********************************************************************/
        /**********************************************************************/

        public TimeSpan duration;
        public Microsoft.Module.Forms.ProgramSlice ProgramSlice;

        /// <summary>
        /// Nothing is checked here, so a zero or negative duration is kept unchanged.
        /// </summary>
        public DepooItem(TimeSpan du,Microsoft.Module.Forms.ProgramSlice ps) {
            
            duration = du;
            ProgramSlice = ps;
           
            
        }


    }
}
