// Stand-in for the mail server (SMTP) that PalmScale sends through; for development and tests only.
// Usage: node smtp.js <port> <user> <password> <outdir> <key.pem> <cert.pem>
// Listens on 127.0.0.1, offers STARTTLS, accepts AUTH PLAIN/LOGIN for the one account given and
// writes each message whole to <outdir>/<timestamp>-<n>.eml. Prints "listening" when ready;
// ends when its parent process ends.
const fs = require('fs');
const path = require('path');
const { SMTPServer } = require('smtp-server');

const [port, user, pass, outdir, key, cert] = process.argv.slice(2);
if (!cert) {
    console.error('usage: node smtp.js <port> <user> <password> <outdir> <key.pem> <cert.pem>');
    process.exit(2);
}
fs.mkdirSync(outdir, { recursive: true });
let n = 0;

const server = new SMTPServer({
    secure: false,
    key: fs.readFileSync(key),
    cert: fs.readFileSync(cert),
    // Mono's BoringSSL handshake needs the old protocol versions and ciphers.
    minVersion: 'TLSv1',
    ciphers: 'DEFAULT:@SECLEVEL=0',
    authMethods: ['PLAIN', 'LOGIN'],
    onAuth(auth, session, cb) {
        if (auth.username === user && auth.password === pass) return cb(null, { user });
        cb(new Error('authentication failed: invalid username or password'));
    },
    onData(stream, session, cb) {
        const chunks = [];
        stream.on('data', c => chunks.push(c));
        stream.on('end', () => {
            const file = path.join(outdir, `${Date.now()}-${++n}.eml`);
            // Written beside and renamed, so a reader never sees half a message.
            fs.writeFileSync(file + '.part', Buffer.concat(chunks));
            fs.renameSync(file + '.part', file);
            console.log('mail ' + file);
            cb();
        });
    }
});
server.on('error', e => console.error('smtp error: ' + e.message));
server.listen(Number(port), '127.0.0.1', () => console.log('listening'));
// Ends with the process that started it (a test run that died cannot leave it behind).
const parent = process.ppid;
setInterval(() => process.ppid === parent || process.exit(0), 1000).unref();
