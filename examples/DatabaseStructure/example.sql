-- The example's database (empty: the structure store creates its records) and a login (erik / secret).
DROP DATABASE IF EXISTS nordalix_structure;
CREATE DATABASE nordalix_structure;
INSERT INTO ldc.users (name, password) VALUES ('erik', SHA2('secret', 256)) ON DUPLICATE KEY UPDATE password = VALUES(password);
