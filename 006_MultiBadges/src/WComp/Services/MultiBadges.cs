using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Threading;
using WComp.Beans;
using WComp.EventedBeans;
using System.ComponentModel;

namespace WComp.Services
{  
	[Bean( Category="Services" )] 
 
	public class MultiBadges : EventedDrawable
	{

		/// <summary>
		/// Presence checker. It is started by Init and stopped by UnInit, and the thread_launched
		/// flag records whether it is running.
		/// </summary>
		private Thread t;
		private bool thread_launched;
        /// <summary>
        /// All three arrays are indexed by badge id (0..255, a byte). Index 0 is never scanned by
        /// checkPresent.
        /// </summary>
        private int[] last_seen; /* last_seen[0] = id = 0 invalid
										last_seen[id] = last time sans l'ID id */
        private bool [] badge; /* present[0]    = true => id invalid  
						present[id]   = true => il est là */
		private int interval;
		private int posLastIdTime;
		/// <summary>
		/// The first posLastIdTime entries hold present ids in arrival order. Unused slots hold -1
		/// after init, but removeIdTime shifts values, so they may differ later.
		/// </summary>
		private int[] id_time;  /* tableau des id triés par temps d'arrivée */
		private ArrayList data; /* ensemble de toutes les ressources */

		private String[] tmpAff;


		//Constructeur 
		public MultiBadges()
		{
			thread_launched = false;
			// A badge stays present while (now - last_seen) <= interval. With interval 5, a badge
			// seen at t=100 is dropped at t=106.
			interval=5;  /* par défaut 5 secondes */
			posLastIdTime=0;

			/* initilisation des tableaux */
			last_seen = new int[256];
			badge = new bool[256];
			id_time = new int[256];
			data = new ArrayList();

			for(int i=0; i<badge.Length; i++)
			{
				last_seen[i]=0;
				badge[i]=false;
				id_time[i]=-1;
			}
		}
		

        public void Init()
        {
			if(!thread_launched)
			{
				thread_launched = true;
				//Lancement du thread qui vérifie présence
				t= new Thread(new ThreadStart(checkPresent));
				t.Start();
			}
		}

		public void UnInit()
		{
			if(thread_launched)
			{
				thread_launched = false;
				t.Interrupt();
				// Interrupt wakes the thread if it is sleeping, so its loop sees thread_launched
				// cleared and ends, and Join waits before the arrays are reset.
				t.Join();
				posLastIdTime=0;
				data.Clear();
				tmpAff=null;

				for(int i=0; i<badge.Length; i++)
				{
					last_seen[i]=0;
					badge[i]=false;
					id_time[i]=-1;
				}
			}
		}
		

		//Cette méthode est appelée dès qu'on reçoit un "ok" 
		//venant d'une balise
		public void set_LastSeen(byte id)
		{
			//Récupère le temps courant en s. depuis 1/01/1970
			TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1);
			// Whole seconds since the Unix epoch. The value fits in an int until 2038.
			int curTime = (int)ts.TotalSeconds;

			last_seen[id] = curTime;

			// The interrupt cuts the one-second sleep short, so a new sighting is reflected
			// quickly.
			if(thread_launched)
				//Dés qu'on reçoit un ok, 'réveille' le thread pour vérifier la présence 
				t.Interrupt();
        }

		//Méthode auxiliaire qui ajoute l'identifiant à la fin
		//des identifiants triés par temps d'arrivée
		private void addIdTime(int id)
		{
			id_time[posLastIdTime]=id;
			posLastIdTime++;

		}

		//Méthode auxiliaire qui retire l'identifiant
		//des identifiants triés par temps d'arrivée
		private void removeIdTime(int id)
		{
			int i=0;
			// Precondition: id is in id_time. Otherwise the scan runs past the end and throws.
			while(id_time[i]!=id)
				i++;
			// Shifts the tail left by one to keep arrival order. The last slot keeps its old
			// value.
			for(; i<(id_time.Length-1); i++)
				id_time[i] = id_time[i+1];
			posLastIdTime--;
		}

        /// <summary>
        /// this thread checks if someone is present or not, with a pause of one second and an interval of 
        /// 5 seconds (by default)
        /// </summary>
        private void checkPresent()
        {
            // Listeners start in the "nobody present" state before the first scan.
            FirePresentEvent(false);
            while (thread_launched && Thread.CurrentThread.IsAlive)
            {
                try
                {
                    Thread.Sleep(1000);
                }
                catch (ThreadInterruptedException) { }
				//Récupère le temps courant en s. depuis 1/01/1970
				TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1);
				int curTime = (int)ts.TotalSeconds;
				bool changed = false;
				
				for(int i=1; i<badge.Length; i++ )
				{
					//on retire si le temps est écoulé et si l'id n'a pas été déjà retiré
					if ( badge[i] && (curTime - last_seen[i]) > interval )
					{
						badge[i]=false; 
						removeIdTime(i);
						changed = true;
					}
					//on ajoute une id si le temps n'est pas écoulé et 
					//si l'id n'a pas déjà été ajouté
					else if ( !badge[i] && !((curTime - last_seen[i]) > interval) )
					{
						badge[i]=true; 
						addIdTime(i);
						changed = true;
					}
				}

				//ressources des badges présents, par ordre d'arrivée
				if(changed)
				{
					data.Clear();
					for(int j=0; j<posLastIdTime; j++)
						data.AddRange(global::MultiBadges.XPathNav.SearchXPathNavigator(id_time[j].ToString()));
					tmpAff = (String[])data.ToArray(typeof(String));
					FireRessourceTabEvent(tmpAff);
					FireBadgeIdByTimeTabEvent(id_time);
				}

				//rafraîchit
				if(posLastIdTime>0)
				{
					// Fired on every pass, about once per second, even when the state has not
					// changed.
					FirePresentEvent(true);
				}
				else
					FirePresentEvent(false);
			}
        }

		//*********************************
		//**** SORTIE DES INFORMATIONS ****
		//*********************************

		
		public String[] tmp
		{
			get { return tmpAff; }
		}
		
		public String XMLFile
		{
			// The path is held in a static field, so all instances share one circuit file.
			get { return global::MultiBadges.XPathNav.XMLFileURL; }
			set { global::MultiBadges.XPathNav.XMLFileURL = value; }
		}
		
		public int Interval
		{
			get { return interval; }
			set { interval = value; }
		}
		
		public int[] LastTime
		{
			// These getters return the live arrays, not copies, so callers see and can change
			// internal state.
			get { return last_seen; }
		}
		
		public bool[] IsPresent
		{
			get { return badge; }
		}

		public int[] idByTime
		{
			get { return id_time; }
		}

		public int pos
		{
			get { return posLastIdTime; }
		}
			
		public delegate void BoolValueEventHandler(bool b);
		public delegate void TabIdByTimeValueEventHandler(int[] id_time);
		public delegate void TabRessourceEventHandler(String [] ress);

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event TabIdByTimeValueEventHandler id_by_time;

		protected void FireBadgeIdByTimeTabEvent( int[] id_time )
		{
			if( id_by_time != null )
			{
				id_by_time( id_time );
			}
		}

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event TabRessourceEventHandler ress;
		
		protected void FireRessourceTabEvent( String [] ressources )
		{
			if( ress != null )
			{
				ress( ressources );
			}
		}

		
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event BoolValueEventHandler Present;
		
		protected void FirePresentEvent( bool b )
		{
			if( Present != null )
			{
				Present( b );
			}
		}
		//******
	}
	}
