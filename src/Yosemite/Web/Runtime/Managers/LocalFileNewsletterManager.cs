/*
 * Keeps newsletter contacts in a list that the constructor loads once from an XML file, and
 * rewrites the whole file after each change that succeeds. Subscribe, Unsubscribe and
 * UpdateSubscriber each hold one write lock across their check, the list change and the file
 * write, so no other change can come between them. IsSubscribed only reads the list. Email
 * addresses are matched without regard to case.
 */
namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers {
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Runtime.Serialization;
  using System.Threading;

  public class LocalFileNewsletterManager : INewsletterManager {
    [DataContract]
    public class ContactInformation {
      [DataMember]
      public string Email { get; set; }
      [DataMember]
      public string FirstName { get; set; }
      [DataMember]
      public string LastName { get; set; }
    }

    /// <summary>
    /// One static serializer, built in the static constructor, reads and writes the list for every
    /// instance.
    /// </summary>
    private static readonly DataContractSerializer _serializer;
    private readonly string _filePath;
    private readonly ReaderWriterLockSlim _lock;
    /// <summary>
    /// Holds every contact in memory. Reads take _lock for reading; changes take it for writing, check
    /// the list under it and then rewrite the file.
    /// </summary>
    private List<ContactInformation> _contacts;

    static LocalFileNewsletterManager() {
      _serializer = new DataContractSerializer(typeof(List<ContactInformation>));
    }

    public LocalFileNewsletterManager(string filePath) {
      this._filePath = filePath;
      // The write-locked methods call IsSubscribed, which enters the read lock. Without
      // SupportsRecursion, that nested EnterReadLock would throw LockRecursionException.
      this._lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
      // This runs without the lock because it is in the constructor. A file that cannot be
      // deserialized makes the constructor throw.
      this.ReadContacts();
    }

    public bool IsSubscribed(string emailAddress) {
      this._lock.EnterReadLock();
      try {
        return this._contacts.Any(c => string.Equals(c.Email, emailAddress, System.StringComparison.OrdinalIgnoreCase));
      } finally {
        this._lock.ExitReadLock();
      }
    }

    public NewsletterSubscriptionStatus Subscribe(string emailAddress, string firstName, string lastName) {
      // IsSubscribed takes the read lock itself; the lock supports recursion, so it is called inside
      // the write lock, and no other change comes between the check and the write.
      this._lock.EnterWriteLock();
      try {
        if (this.IsSubscribed(emailAddress)) {
          return NewsletterSubscriptionStatus.AlreadySubscribed;
        }

        this._contacts.Add(new ContactInformation { Email = emailAddress, FirstName = firstName, LastName = lastName });
        this.WriteContacts();
        return NewsletterSubscriptionStatus.OK;
      } finally {
        this._lock.ExitWriteLock();
      }
    }

    public NewsletterUnsubscriptionStatus Unsubscribe(string emailAddress) {
      this._lock.EnterWriteLock();
      try {
        if (!this.IsSubscribed(emailAddress)) {
          return NewsletterUnsubscriptionStatus.UnknownEmailAddress;
        }

        // First throws if no contact matches. The IsSubscribed check above, under the same write
        // lock, is what keeps the list from being empty of this address here.
        var contact = this._contacts.First(c => string.Equals(c.Email, emailAddress, System.StringComparison.OrdinalIgnoreCase));
        this._contacts.Remove(contact);
        this.WriteContacts();
        return NewsletterUnsubscriptionStatus.OK;
      } finally {
        this._lock.ExitWriteLock();
      }
    }

    public NewsletterUpdatingStatus UpdateSubscriber(string oldEmailAddress, string newEmailAddress, string firstName, string lastName) {
      this._lock.EnterWriteLock();
      try {
        if (!this.IsSubscribed(oldEmailAddress)) {
          return NewsletterUpdatingStatus.UnknownEmailAddress;
        }
        if (!string.Equals(oldEmailAddress, newEmailAddress, System.StringComparison.OrdinalIgnoreCase) && this.IsSubscribed(newEmailAddress)) {
          return NewsletterUpdatingStatus.AlreadySubscribed;
        }

        var contact = this._contacts.First(c => string.Equals(c.Email, oldEmailAddress, System.StringComparison.OrdinalIgnoreCase));
        // The contact is edited in place, so the list keeps the same object and position.
        contact.Email = newEmailAddress;
        contact.FirstName = firstName;
        contact.LastName = lastName;
        this.WriteContacts();
        return NewsletterUpdatingStatus.OK;
      } finally {
        this._lock.ExitWriteLock();
      }
    }

    /// <summary>
    /// If the file is absent, the list starts empty, and the file is created on the first write.
    /// </summary>
    private void ReadContacts() {
      if (!System.IO.File.Exists(this._filePath)) {
        this._contacts = new List<ContactInformation>();
        return;
      }

      using (Stream stream = System.IO.File.OpenRead(this._filePath)) {
        this._contacts = (List<ContactInformation>)_serializer.ReadObject(stream);
      }
    }

    private void WriteContacts() {
      // The folder is created on the first write because reading never needs it.
      string dirPath = Path.GetDirectoryName(this._filePath);
      if (!Directory.Exists(dirPath)) {
        Directory.CreateDirectory(dirPath);
      }

      // FileMode.Create truncates any existing file, so each write replaces the old content with
      // the full current list.
      using (Stream stream = System.IO.File.Open(this._filePath, FileMode.Create)) {
        _serializer.WriteObject(stream, this._contacts);
      }
    }
  }
}
