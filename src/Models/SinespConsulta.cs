/*
 * Plate entry model made of seven one-character slots, three letters and four digits, that raises
 * PropertyChanged for data binding. PlacaLetras and PlacaNumeros join their slots into text, and
 * their setters split text back into the slots. Each slot change notifies both the slot and its
 * combined property.
 */
using System.ComponentModel;

namespace velreZo.CheckPlaca.App.Models
{
    public class SinespConsulta : INotifyPropertyChanged
    {
        /// <summary>
        /// Each backing field holds one character or empty text, and stays null until first set.
        /// Concatenation treats null as empty, so the combined getters then return "".
        /// </summary>
        private string l1;
        private string l2;
        private string l3;
        private string n1;
        private string n2;
        private string n3;
        private string n4;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The setter does nothing when the value is unchanged. Otherwise it stores the value and
        /// raises PlacaLetras before L1.
        /// </summary>
        public string L1 { get => this.l1; set { if (this.l1 != value) { this.l1 = value; this.NotifyOfPropertyChange(nameof(PlacaLetras)); this.NotifyOfPropertyChange(nameof(L1)); } } }

        public string L2 { get => this.l2; set { if (this.l2 != value) { this.l2 = value; NotifyOfPropertyChange(nameof(PlacaLetras)); this.NotifyOfPropertyChange(nameof(L2)); } } }

        public string L3 { get => this.l3; set { if (this.l3 != value) { this.l3 = value; NotifyOfPropertyChange(nameof(PlacaLetras)); this.NotifyOfPropertyChange(nameof(L3)); } } }

        public string PlacaLetras
        {
            // With L1 "A", L2 null and L3 "C" this gives "AC", so the result does not show which
            // slot is empty.
            get => this.L1 + this.L2 + this.L3;
            set
            {
                // The value is compared with the current concatenation, so assigning the same text
                // raises nothing and leaves the slots as they are.
                if (this.PlacaLetras != value)
                {
                    // Null or empty text clears all three slots to empty.
                    if (string.IsNullOrEmpty(value)) this.L1 = this.L2 = this.L3 = string.Empty;
                    else
                    {
                        // Text "AB" sets L1 "A", L2 "B" and L3 empty, while "ABCD" fills only the
                        // three slots, so the fourth character is dropped.
                        var valueTratado = value.ToCharArray();
                        this.L1 = valueTratado[0].ToString();
                        this.L2 = valueTratado.Length > 1 ? valueTratado[1].ToString() : string.Empty;
                        this.L3 = valueTratado.Length > 2 ? valueTratado[2].ToString() : string.Empty;
                    }

                    // Each slot that changed has already raised PlacaLetras, so listeners may
                    // receive it more than once.
                    NotifyOfPropertyChange(nameof(PlacaLetras));
                }
            }
        }

        public string N1 { get => this.n1; set { if (this.n1 != value) { this.n1 = value; NotifyOfPropertyChange(nameof(PlacaNumeros)); this.NotifyOfPropertyChange(nameof(N1)); } } }

        public string N2 { get => this.n2; set { if (this.n2 != value) { this.n2 = value; NotifyOfPropertyChange(nameof(PlacaNumeros)); this.NotifyOfPropertyChange(nameof(N2)); } } }

        public string N3 { get => this.n3; set { if (this.n3 != value) { this.n3 = value; NotifyOfPropertyChange(nameof(PlacaNumeros)); this.NotifyOfPropertyChange(nameof(N3)); } } }

        public string N4 { get => this.n4; set { if (this.n4 != value) { this.n4 = value; NotifyOfPropertyChange(nameof(PlacaNumeros)); this.NotifyOfPropertyChange(nameof(N4)); } } }

        public string PlacaNumeros
        {
            get => this.N1 + this.N2 + this.N3 + this.N4;
            set
            {
                if (this.PlacaNumeros != value)
                {
                    if (string.IsNullOrEmpty(value)) this.N1 = this.N2 = this.N3 = this.N4 = string.Empty;
                    else
                    {
                        // Text "12" sets N1 "1", N2 "2" and empties N3 and N4, and any character
                        // after the fourth is dropped.
                        var valueTratado = value.ToCharArray();
                        this.N1 = valueTratado[0].ToString();
                        this.N2 = valueTratado.Length > 1 ? valueTratado[1].ToString() : string.Empty;
                        this.N3 = valueTratado.Length > 2 ? valueTratado[2].ToString() : string.Empty;
                        this.N4 = valueTratado.Length > 3 ? valueTratado[3].ToString() : string.Empty;
                    }

                    NotifyOfPropertyChange(nameof(PlacaNumeros));
                }
			}
		}

        /// <summary>
        /// The null-conditional call makes raising the event a no-op when nothing is subscribed.
        /// </summary>
        protected void NotifyOfPropertyChange(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
	}
}
